/*
 * Counts spins in static state for the session. Every spinAmount spins, it picks an ad outcome
 * weighted by frequencies read once from PlayerPrefs; the defaults are 20 spins and weights 100, 0
 * and 0. The other bucket opens the promo window when promo files exist and otherwise shows an
 * interstitial. The applov and admob buckets show an interstitial.
 */
using System.Linq;

public class SpinCounter
{
    private static int spinNumber = 0;
    private static readonly int spinAmount = UnityEngine.PlayerPrefs.GetInt(Player.AD_EVERY_SPIN, 20);
    private static readonly int otherFreq = UnityEngine.PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_OTHER, 100);
    private static readonly int applovFreq = UnityEngine.PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_APPLOV, 0);
    private static readonly int admobFreq = UnityEngine.PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_ADMOB, 0);
    public static bool saveAutoMode;

    public static void AddSpin()
    {
        
        // The pre-increment counts this spin, so with spinAmount 20 the 20th call triggers and
        // resets the count.
        if (++spinNumber >= spinAmount)
        {
            spinNumber = 0;
            System.Random rnd = new System.Random();
            // The upper bound is exclusive. With applov 10, admob 20 and other 100, rolls 0–9 pick
            // applov, 10–29 pick admob and 30–129 pick other.
            int rndSpin = rnd.Next(0, otherFreq + applovFreq + admobFreq);
            int typeAd = 0; //1 - applov, 2 - admob
            
            if (rndSpin < applovFreq)
                typeAd = 1;
            else if (rndSpin < (applovFreq + admobFreq))
                typeAd = 2;
            
            switch (typeAd)
            {
                case 0:
                    if (CheckPromo())
                        WindowManager.show_window(EGameWindow.wnd_promo, null, null);
                    else
                        GoogleAdsHandler.ShowInterstitial();
                    break;
                case 1:
                    GoogleAdsHandler.ShowInterstitial();
                    break;
                case 2:
                    GoogleAdsHandler.ShowInterstitial();
                    break;
            }
        }
    }

    public static bool CheckPromo()
    {
        // True when the promo directory holds any file with the promo extension;
        // Directory.GetFiles throws if the directory doesn't exist.
        return System.IO.Directory.GetFiles(PromoController.FullPath).Where(x => x.EndsWith(PromoController.Extension)).ToArray().Length > 0;
    }
}
