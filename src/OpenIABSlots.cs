/*
 * Connects the game to OpenIAB billing, using the Google store. Start reads the public key, maps
 * every SKU in the price manager to its store SKU and calls OpenIAB.init. OnEnable and OnDisable
 * add and remove the OpenIAB event handlers as a pair. A successful purchase is credited through
 * World.player.buy and then consumed so it can be bought again. On quit, a localized notification
 * text and the next bonus time go out through m_QuitEvent, and the delegate fields are hooks for
 * other code to assign.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
using System.Collections;
using System;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class OpenIABSlots : MonoBehaviour
{
  private const string STORE_CUSTOM = "store";
  private const string SKU = "bonus";

  public static OpenIABSlots instance;
  public static bool debug = false;

  internal static Dictionary<string, string> formatted_prices = new Dictionary<string, string>();
  /// <summary>
  /// With prefix empty, each store SKU equals its game key.
  /// </summary>
  static string prefix = string.Empty;

  public Action<string> m_PurchaseProduct;
  public Action m_MarketplaceReviewTaskShow;
  public EventHandler m_QuitEvent;
  public EventHandler m_RequestBonusTimer;
  public EventHandler m_OpenUrl;
  public EventHandler m_OnReportProductFulfillment;
  public DictionaryDelegate m_ListFormattedPrices;
  public EventHandler m_OnShowedGame;
  public bool IsBetaVersion = false;

  internal static System.Collections.IEnumerator InitPrices(EventHandler m_OnUpdatePrices)
  {
    yield return 0;    
  }

  void OnApplicationQuit()
  {          
    // The localized text's "&bonus_coins" placeholder is replaced by the player's bonus coins; for
    // example "Get &bonus_coins" with 500 becomes "Get 500".
    string _message = Localization.Get("lbl_notif");
    if(!String.IsNullOrEmpty(_message) && World.player!=null)
      _message = _message.Replace("&bonus_coins",World.player.get_bonus_coins().ToString());
    // With no player yet there is no bonus time to tell of.
    if(World.player==null)
      return;
    EventTimerData data = new EventTimerData();
    data.m_Time = World.player.get_next_bonus_time();
    // The message travels as the sender argument and the bonus time as the event arguments.
    if(m_QuitEvent!=null)
      m_QuitEvent(_message,data);

  }
 

  string publicKey = String.Empty;


  private static void addPurchase(string sku)
  {   
    World.player.buy(sku);
  }

  private void OnBuyEvent()
  {
    // Goes through the static instance and passes null for both arguments.
    if(instance!=null)
    {
      if(instance.m_OnReportProductFulfillment!=null)
        instance.m_OnReportProductFulfillment(null,null);
    }
  }

  void Awake()
  {
    // The most recent Awake wins the static instance.
    instance = this;
  }

  void OnEnable()
  {
    // Handlers live only while the component is enabled, so a disabled object receives no billing
    // callbacks.
    OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
    OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
    OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
    OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
    OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
    OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
    OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
    OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

  }

  void OnDisable()
  {
    OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
    OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
    OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
    OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
    OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
    OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
    OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
    OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
  }

  void Start()
  {
    publicKey = GameConfData.Instance.m_Public_key;
    string market = OpenIAB_Android.STORE_GOOGLE;

    // SKUs must be mapped before OpenIAB.init runs below.
    foreach (KeyValuePair<string, Price> _price in GameConfData.Instance.m_priceManager.price)
      OpenIAB.mapSku(_price.Key, market, prefix + _price.Key);
    
    // Inventory is not checked at startup. Purchases are verified against the Google public key,
    // and the store that installed the app is preferred; timeouts are 20 s for the inventory check
    // and 10 s for store discovery.
    Options options = new Options
        {
            checkInventoryTimeoutMs = 20 * 1000,
            discoveryTimeoutMs = 10 * 1000,
            checkInventory = false,
            verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
            storeKeys = new Dictionary<string, string> {
        { OpenIAB_Android.STORE_GOOGLE, publicKey}
      },
            storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT

        };

    OpenIAB.init(options);
  }


  void OnDestroy()
  {
    // Unbinds the billing service when this object goes away.
    OpenIAB.unbindService();
  }


  [Obfuscation(Exclude = true)]
  public static void purchaseProduct(string sku)
  {
    if (Util.debug)
      Debug.Log("-----------------------" + sku);   
    // The outcome arrives later through purchaseSucceededEvent or purchaseFailedEvent.
    OpenIAB.purchaseProduct(sku, string.Empty);
  }

  /// <summary>
  /// Overload taking an error code; like the string overload, it only logs in debug.
  /// </summary>
  private void purchaseFailedEvent(int errorCode, string errorMessage)
  {
    if (Util.debug)
      Debug.Log("purchaseFailedEvent: " + errorMessage);
  }

  [Obfuscation(Exclude = true)]
  void billingSupportedEvent()
  {
    if (Util.debug)
      Debug.Log("billingSupportedEvent");
  }

  [Obfuscation(Exclude = true)]
  void billingNotSupportedEvent(string error)
  {
    if (Util.debug)
      Debug.Log("billingNotSupportedEvent: " + error);
  }

  [Obfuscation(Exclude = true)]
  void queryInventorySucceededEvent(Inventory inventory)
  {
    
    // Logs even when Util.debug is off, unlike the other handlers.
    Debug.Log("queryInventorySucceededEvent: " + inventory);
    if (inventory != null)
    {
      Debug.Log(inventory.ToString());
    }
  }

  [Obfuscation(Exclude = true)]
  void queryInventoryFailedEvent(string error)
  {
    if (Util.debug)
      Debug.Log("queryInventoryFailedEvent: " + error);
  }
  [Obfuscation(Exclude = true)]
  void purchaseSucceededEvent(Purchase purchase)
  {
    
    // A null purchase is neither credited nor consumed.
    if (purchase == null)
    {
      return;
    }    
    // The player is credited first, then consumption makes the same SKU purchasable again.
    addPurchase(purchase.Sku);
    OpenIAB.consumeProduct(purchase);
  }

  [Obfuscation(Exclude = true)]
  void purchaseFailedEvent(string error)
  {
    if (Util.debug)
      Debug.Log("purchaseFailedEvent: " + error);
  }

  [Obfuscation(Exclude = true)]
  void consumePurchaseSucceededEvent(Purchase purchase)
  {
   
  }

  [Obfuscation(Exclude = true)]
  void consumePurchaseFailedEvent(string error)
  {
    if (Util.debug)
      Debug.Log("consumePurchaseFailedEvent: " + error);
  }
}
