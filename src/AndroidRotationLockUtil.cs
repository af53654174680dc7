using UnityEngine;

/// <summary>
/// Reads the device's "auto-rotate screen" setting (Settings.System accelerometer_rotation), so
/// the game turns to the second landscape side only when the user allows rotation.
/// </summary>
public class AndroidRotationLockUtil
{
	public static bool AllowAutorotation()
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver"))
		using (AndroidJavaClass settings = new AndroidJavaClass("android.provider.Settings$System"))
		{
			return settings.CallStatic<int>("getInt", contentResolver, "accelerometer_rotation") == 1;
		}
	}
}
