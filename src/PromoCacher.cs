/*
 * Downloads a promo list as JSON, saves its ad-rate settings to PlayerPrefs and stores each promo
 * image as a PNG file in PromoController.FullPath. Cache starts WebRequest, which on success wipes
 * the folder and hands the text to CachePromo. CachePromo launches one CacheImage coroutine per
 * promo and counts them in downloadQueue. Each CacheImage decrements that count, and the last one
 * to finish raises OnPromoReady and destroys the host GameObject. On a failed request, image files
 * cached by an earlier run are announced instead, if any exist.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System;
using System.IO;
using OnePF;

public class PromoCacher : MonoBehaviour {

    /// <summary>
    /// Number of CacheImage coroutines still running; when it reaches zero, OnPromoReady is raised.
    /// </summary>
    private int downloadQueue;
    private string baseUrl;

    public static event Action OnPromoReady;

    public void Cache(string baseUrl) {
        this.baseUrl = baseUrl;
        // Started by name, so this string must match the WebRequest method.
        base.StartCoroutine("WebRequest");
    }

    private IEnumerator WebRequest() {

        string platform = "Android";

        string url;

        if (platform != "Android") {
            url = baseUrl
                + "?platform=" + platform
                + "&package=" + NotificationUtils.getPackageName()
                + "&ad_type=apps_list";
        }
        else {
            AndroidConfig ac = new AndroidConfig();
            url = baseUrl
                + "?platform=" + platform
                + "&package=" + NotificationUtils.getPackageName()
                + "&tablet=" + ac.isTablet()
                + "&connection=" + (ac.isConnected() ? ac.getNetworkTypeName() : "NOCONNECTION")
                + "&deviceid=" + ac.getEncryptedUserId("DEVICE_ID_KEY_PLACEHOLDER")
                + "&ad_type=apps_list";
        }

        WWW w = new WWW(url);
        yield return w;
        if (w.error == null) {
            ClearCache();
            CachePromo(w.text);
        }
        else {
            // Destroy takes effect at the end of the frame, so the lines below still run; the
            // ready event fires only if earlier .data files remain on disk.
            Destroy(this.gameObject);
            string[] files = Directory.GetFiles(PromoController.FullPath).Where(x => x.EndsWith(PromoController.Extension)).ToArray();
            if (files.Length > 0 && OnPromoReady != null) { OnPromoReady(); }
        }
        w.Dispose();
        w = null;
        yield return 0;
    }

    private void ClearCache() {
        DirectoryInfo directory = new DirectoryInfo(PromoController.FullPath);
        // Deletes every file in the folder, not only .data ones, and also the PlayerPrefs key that
        // CacheImage stored under each file name.
        foreach (FileInfo file in directory.GetFiles()) {
            PlayerPrefs.DeleteKey(Path.GetFileName(file.ToString()));
            file.Delete();
        }
    }

    private void CachePromo(string text) {
        downloadQueue = 0;

        JSON json = new JSON(text);
        // Kept in a static field so other classes read the latest list.
        PromoController.promos_array = json.ToArray<JSON>("promos");

        int adEverySpinGame = json.ToJSON("preferences").ToInt("spin_ad");
        int frequencyOtherAds = json.ToJSON("preferences").ToInt("other_games_rate");
		int frequencyApplovin = json.ToJSON("preferences").ToInt("aplovin_rate");
		int frequencyAdmob = json.ToJSON("preferences").ToInt("admob_rate");

        PlayerPrefs.SetInt(Player.AD_EVERY_SPIN, adEverySpinGame);
		PlayerPrefs.SetInt(Player.AD_SPIN_FREQ_OTHER, frequencyOtherAds);
		PlayerPrefs.SetInt(Player.AD_SPIN_FREQ_APPLOV, frequencyApplovin);
		PlayerPrefs.SetInt(Player.AD_SPIN_FREQ_ADMOB, frequencyAdmob);

        // With an empty list the ad settings above are still kept, but no event fires and no timer
        // is set.
        if (PromoController.promos_array.Length <= 0) {
            Destroy(this.gameObject);
            return;
        }
        // Reset first so a flag from an older list does not linger.
        PlayerPrefs.SetInt(PromoController.HAS_NEW_APPS, 0);
        if (PromoController.promos_array.Any(js => js.ToJSON("promo").ToBoolean("new"))) {
            PlayerPrefs.SetInt(PromoController.HAS_NEW_APPS, 1);
        }

        // PromoController.Init compares the number of cached files against this count to decide
        // whether a new request is needed.
        PlayerPrefs.SetInt(PromoController.REQUEST_SIZE_KEY, PromoController.promos_array.Length);

		// Width of the numeric prefix, so the names sort as text in array order: 25 promos give
		// 25/10+1 = 3, and the seventh becomes 007__name.data.
		int padCount = PromoController.promos_array.Length / 10 + 1;
        int i = 0;

        foreach (JSON js in PromoController.promos_array) {
            string img_url = js.ToJSON("promo").ToString("img");
            string img_name = js.ToJSON("promo").ToString("name");
            string store_url = js.ToJSON("promo").ToString("url");
            bool new_app = js.ToJSON("promo").ToBoolean("new");

            // Counted before the coroutine starts; CacheImage pauses at its first yield, so no
            // decrement can bring the count to zero while this loop is still queuing.
            downloadQueue++;
            i++;
            StartCoroutine(CacheImage(new WWW(img_url), i.ToString().PadLeft(padCount, '0') + "__" + img_name + PromoController.Extension, store_url, new_app));
        }
        SetTimer();

    }

    private IEnumerator CacheImage(WWW www, string imgName, string storeLink, bool isNew = false) {
        yield return www;

        if (www.error == null) {
            string filePath = PromoController.FullPath + imgName;
            // A name from the server that resolves outside the promo folder is skipped, but it is
            // still counted down so the ready event is not held back.
            if (!IsInsidePromoFolder(filePath)) {
                www.Dispose();
                downloadQueue--;
                if (downloadQueue <= 0) {
                    if (OnPromoReady != null) { OnPromoReady(); }
                    Destroy(this.gameObject);
                }
                yield break;
            }
            // PromoItem.Init reads this back under the same file name and splits it on the space
            // into the link and the flag.
            PlayerPrefs.SetString(imgName, storeLink + " " + isNew);
            // The 1x1 size is only a starting size; LoadImageIntoTexture resizes the texture to
            // the downloaded image.
            Texture2D imgTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            www.LoadImageIntoTexture(imgTexture);

            if (!Directory.Exists(PromoController.FullPath)) {
                Directory.CreateDirectory(PromoController.FullPath);
            }
            // Saved as PNG whatever the source format; the texture is destroyed afterwards to free
            // its memory.
            File.WriteAllBytes(filePath, imgTexture.EncodeToPNG());
            Destroy(imgTexture);
        }
        www.Dispose();

        // A failed image counts too, so the promos that did arrive are still announced.
        downloadQueue--;
        if (downloadQueue <= 0) {
            if (OnPromoReady != null) { OnPromoReady(); }
            Destroy(this.gameObject);
        }
    }
    private void SetTimer() {
        // The expiry is stored as DateTime.ToBinary text, which PromoController.TimerPassed parses
        // back.
        PlayerPrefs.SetString(PromoController.TIMER_KEY, System.DateTime.Now.AddHours(PromoController.PROMO_HOURS).ToBinary().ToString());
    }

    private static bool IsInsidePromoFolder(string filePath) {
        // Both paths are made absolute; the trailing separator stops a sibling such as promo2 from
        // matching the prefix promo. Example: a name of ../x.data resolves above the folder and
        // returns false.
        string basePath = Path.GetFullPath(PromoController.FullPath);
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
            basePath += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.Ordinal);
    }
}
