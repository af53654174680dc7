/*
 * Shows the promo button once promo images are cached, and starts a PromoCacher download when the
 * cache holds fewer files than the last list or is older than PROMO_HOURS. Start sets FullPath
 * before Init, which PromoCacher relies on. The button is turned on either directly from Init or
 * through the OnPromoReady event.
 */
using System.Linq;
using UnityEngine;
using System.IO;
using System;
using System.Reflection;
using OnePF;

[Obfuscation(Exclude = true)]
public class PromoController : MonoBehaviour {

    public static readonly string Extension = ".data";
    public static readonly string TIMER_KEY = "PromoTimer";
    public static readonly string REQUEST_SIZE_KEY = "PromoRequestSize";
    public static readonly string HAS_NEW_APPS = "ShowNewLabel";
    public const int PROMO_HOURS = 24;

    private static string base_url = "http://otherapps.promo-server.example/ads.json";
    /// <summary>
    /// Set in Start and empty until then.
    /// </summary>
    public static string FullPath;

    public GameObject button_promo;

    public static JSON[] promos_array;

    private bool show_new;

    private string[] files;

    private void OnEnable() {
        // The event is static, so the handler must be removed in OnDisable or it stays attached
        // beyond this object's life.
        PromoCacher.OnPromoReady += SetButtonEnable;
    }
    private void OnDisable() {
        PromoCacher.OnPromoReady -= SetButtonEnable;
    }
    void Start() {
        FullPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "promo" + Path.DirectorySeparatorChar;
        button_promo.SetActive(false);
        Init();
    }
    public void Init() {
        if (!Directory.Exists(FullPath)) {
            Directory.CreateDirectory(FullPath);
        }

        files = Directory.GetFiles(FullPath).Where(x => x.EndsWith(Extension)).ToArray();

        // Skips the request when at least as many files exist as the last list held and the expiry
        // is still ahead; on a first run no timer is stored, so a request is made.
        if (files.Length >= PlayerPrefs.GetInt(PromoController.REQUEST_SIZE_KEY) && button_promo != null && !TimerPassed()) {
            SetButtonEnable();
            return;
        }

        GameObject go = new GameObject("Temp promo cacher");

        // The cacher lives on its own object that survives scene loads, so downloads can finish
        // even if this scene is left.
        DontDestroyOnLoad(go);
        go.AddComponent<PromoCacher>().Cache(base_url);
    }

    private bool TimerPassed() {
        string timeStr = PlayerPrefs.GetString(PromoController.TIMER_KEY, string.Empty);
        // A missing expiry counts as passed; a non-numeric stored value makes long.Parse throw.
        if (timeStr.Length <= 0) {
            return true;
        }
        long time = long.Parse(timeStr);
        return (time - DateTime.Now.ToBinary()) <= 0;
    }

    private void SetButtonEnable() {
        button_promo.SetActive(true);
        // GameObject.Find only finds active objects, so the label is hidden only if it is
        // currently active and no promo is flagged new.
        if (GameObject.Find("LabelPromoNew") != null && PlayerPrefs.GetInt(PromoController.HAS_NEW_APPS) == 0) {
            GameObject.Find("LabelPromoNew").SetActive(false);
        }
    }

    [Obfuscation(Exclude = true)]
    private void OpenPromo() {
        WindowManager.show_window(EGameWindow.wnd_promo, null, null);
    }

}
