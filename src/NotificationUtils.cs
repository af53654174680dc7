/*
 * Schedules and cancels one local Android notification through a Java plugin class loaded in
 * Awake. Start cancels any pending notification when the game starts, and quitting schedules one
 * announcing the player's bonus coins for the time the next bonus is due. Both calls use
 * notification id 1, so a cancel removes what the last schedule set.
 */
using UnityEngine;

public class NotificationUtils : MonoBehaviour
{
    /// <summary>
    /// Static, so StartNotification schedules at most once per run of the app.
    /// </summary>
    private static bool notificationAdded = false;
    static AndroidJavaClass _Util = null;

    void Awake()
    {
        // 실제 Android Plugin을 불러온다.
        _Util = new AndroidJavaClass("net.agasper.unitynotification.UnityNotificationManager");
    }

    void Start()
    {
        RemoveNotification();
    }

    void OnApplicationQuit()
    {
        StartNotification();
    }

    public static void StartNotification()
    {
        if( notificationAdded )
            return;
        // With no player yet there is no bonus to tell of.
        if( World.player == null )
            return;

        notificationAdded = true;

        Player player = World.player;

        string message_personal_bonus = Localization.Get("text_notification_bonus");
        message_personal_bonus = message_personal_bonus.Replace("&value", string.Format("{0:0}", player.get_bonus_coins() ));
        // The delay is the whole seconds from now until the next bonus time, truncated by the
        // cast; a bonus time already past gives a negative delay.
        NotificationUtils.AddNotification( (long)player.get_next_bonus_time().Subtract(System.DateTime.Now).TotalSeconds,
                                          GameConfData.Instance.m_AppName, message_personal_bonus, new Color32(0, 131, 143, 255), true, true, true, "app_icon" );
    }

    public static void RemoveNotification()
    {
        if (_Util != null)
            _Util.CallStatic("CancelNotification", 1);
    }

    public static void AddNotification( long afterSeconds, string title, string message, Color32 bgColor, bool sound=true, bool vibrate=true, bool lights=true, string bigIcon="" )
    {
        // While _Util is null, both plugin calls are skipped.
        if (_Util != null)
            _Util.CallStatic("SetNotification", 1, afterSeconds * 1000, title, message, message, sound ? 1 : 0, 
                             vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b);
    }

    public static void OpenInMarket( string packageName )
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
    }

    public static string getPackageName()
    {
        return GameConfData.Instance.m_BundleAndroid;
    }

    public static string getVersionCode()
    {
        // The using block disposes the Java class handle after the version string is read.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayerNativeActivity"))
        {
            return jc.CallStatic<string>("getMyVersionCode");
        }
    }
}
