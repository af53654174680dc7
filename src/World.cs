/*
 * Scene bootstrap that holds global game state (the Player, the price manager, the UI font and
 * atlas, a spinner) and exposes it through statics backed by the instance set in Awake. Start-up
 * runs as a chain. Awake sets the orientation rules and creates and initialises the player. The
 * player's callback starts resource loading. When loading ends, the price manager is created, the
 * lobby screen loaded and timers started on this object. The OpenIAB and GoogleAds helper objects
 * are then created if missing. GetRandomGame alternates between two bonus game windows.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class World : MonoBehaviour
{
	public static World instance = null;
	
	public static Player player;
	
	public bool debug = false;

	public string current_config_name = "default";
	
	private PriceManager m_priceManager;

	/// <summary>
	/// Toggled by GetRandomGame. It is static, so the alternation carries over between calls and
	/// World instances.
	/// </summary>
	private static bool card = false;
	
	public static  PriceManager priceManager {
		get {
			// Null until OnResLoaded has run.
			return instance.m_priceManager;	
		}
	}
	
	
	public UIFont m_game_font;
	public UIAtlas m_game_atlas;
	public static UIFont GameFont {
		get {
			return instance.m_game_font;
		}
	}
	
	public static UIAtlas GameAtlas {
		get {
			return instance.m_game_atlas;
		}
	}	
	
	private void Awake()
	{
		Time.timeScale = 1f;
		
		InitLandscapeSupport();
		
		
		PriceManager price_manager =  GameConfData.Instance.m_priceManager;
		
		Util.debug = debug;
		instance = this;
		
		player = new PlayerMobile();
		
		player.init(OnPlayerInited);
		
	}

	private void OnPlayerInited(object sender, EventArgs e) {
		// Subscribed before StartLoad, so the completion event cannot fire before the handler is
		// attached.
		ResourcesManager.OnResourcesLoaded += OnResLoaded ;
		ResourcesManager.instance.StartLoad();
	}
	
	private void OnResLoaded() {
		
		m_priceManager = new PriceManager();
		
		ScreenManager.load_screen(EScreen.lobby);
		
		
		// Must follow player initialisation, since InitTimers reads the player's timer times. It
		// is attached to this object, so timers live as long as World.
		TimerManager.StartTimers(this.gameObject);
		InitComponents();
	}
	
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			// On resume, the Android rotation lock is read again so a change made while paused
			// takes effect.
			InitLandscapeSupport ();
		}
	}
 
	private void InitLandscapeSupport()
	{
		// Landscape-left is always allowed and portrait never is; landscape-right follows the
		// device's rotation lock.
		bool rotationAllowed = AndroidRotationLockUtil.AllowAutorotation ();
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = rotationAllowed;
	}
	
	private void InitComponents() {
		// Keeps the screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Each helper is created only when no object of that name exists, and DontDestroyOnLoad
		// keeps it across scene loads, so reloading does not duplicate it.
		if(GameObject.Find("OpenIAB") == null) {
			GameObject go = new GameObject("OpenIAB");
			go.AddComponent<OpenIABSlots>();
			DontDestroyOnLoad(go);
		}
		if(GameObject.Find("OpenIABEventManager") == null) {
			GameObject go = new GameObject("OpenIABEventManager");
			go.AddComponent<OpenIABEventManager>();
			DontDestroyOnLoad(go);
		}
		if(GameObject.Find("GoogleAds") == null) {
			GameObject go = new GameObject("GoogleAds");
			go.AddComponent<GoogleAdsHandler>();
			DontDestroyOnLoad(go);
		}
	}	
	
	//########################################################################
	public static EGameWindow GetRandomGame() {
		
		// Flips before testing: the first call returns the card game, the second the box game, and
		// so on alternately.
		card = !card;
		
		if(card) {
			return EGameWindow.wnd_bonus_game_card;
		}
			
		return EGameWindow.wnd_bonus_game_box;
	}
	
	//#####################################################################
	public Transform spinner;
	
	public static void ShowSpinner() {
		// Requires the spinner field to be assigned in the inspector.
		instance.spinner.gameObject.SetActive(true);
	}
	public static void HideSpinner() {
		instance.spinner.gameObject.SetActive(false);
	}
} // class world
