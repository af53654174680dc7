/*
 * Answers device questions from Unity by calling Android through JNI. It launches an installed app
 * or opens its store page, reports whether the network is connected and its type name, decides
 * whether the screen is tablet sized, and returns an encrypted device id. Network info is fetched
 * from the current activity on every call; the configuration on first use, then cached in a field.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

public class AndroidConfig  {

	AndroidJavaObject mConfig;
	AndroidJavaObject mNetworkInfo;
	AndroidJavaClass configClass;
	AndroidJavaClass contextClass;

	AndroidJavaClass Intent = new AndroidJavaClass("android.content.Intent");
	AndroidJavaClass Uri = new AndroidJavaClass ("android.net.Uri");

	public void LaunchApp(string packageName) {
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent;

		// Lists every installed application as an array so that package names can be compared one
		// by one.
		AndroidJavaObject[] installedApps = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0).Call<AndroidJavaObject[]> ("toArray");

		bool exist = false;
		foreach(AndroidJavaObject appInfo in installedApps) {
			if(appInfo.Get<string>("packageName")==packageName) {
				exist = true;
				break;
			}
		}

		// An installed package is started through its launch intent; otherwise the package name is
		// handed to NotificationUtils.OpenInMarket.
		if(exist) {
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",packageName);
			currentActivity.Call ("startActivity",launchIntent);
		} else {
			NotificationUtils.OpenInMarket (packageName);
		}
	}

	public string getNetworkTypeName() {
		if(contextClass==null) {
			contextClass = new AndroidJavaClass("android.content.Context");
		}

		// Asked anew on every call: the device may have gone offline or changed networks since.
		mNetworkInfo = null;
		if(mNetworkInfo==null) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Get Connectivity Manager connectivityManager object.
				mNetworkInfo = currentActivity.Call<AndroidJavaObject>("getSystemService", contextClass.GetStatic<string>("CONNECTIVITY_SERVICE")).Call<AndroidJavaObject>("getActiveNetworkInfo");
			}
		}

		// With no active network, getActiveNetworkInfo gives null, so the type name returned is
		// null too.
		if (mNetworkInfo == null) {
			return null;
		}

		return mNetworkInfo.Call<string> ("getTypeName");
	}

	public bool isConnected () {

		if(contextClass==null) {
			contextClass = new AndroidJavaClass("android.content.Context");
		}

		// Asked anew on every call: the device may have gone offline or changed networks since.
		mNetworkInfo = null;
		if(mNetworkInfo==null) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Get Connectivity Manager connectivityManager object.
				mNetworkInfo = currentActivity.Call<AndroidJavaObject>("getSystemService", contextClass.GetStatic<string>("CONNECTIVITY_SERVICE")).Call<AndroidJavaObject>("getActiveNetworkInfo");
			}
		}

		// Check if there is an active connection.
		if ( mNetworkInfo != null && mNetworkInfo.Call<bool> ("isConnected") ){
			return true;
		}   
		else {
			return false;
		}

	} 

	public bool isTablet() {
		if(configClass==null) {
			configClass = new AndroidJavaClass("android.content.res.Configuration");
		}

		if(mConfig==null) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mConfig = currentActivity.Call<AndroidJavaObject> ("getResources").Call<AndroidJavaObject>("getConfiguration");
			}
		}


		// Masks the screen layout down to its size bits, so large and extra large sizes both
		// compare at or above SCREENLAYOUT_SIZE_LARGE and count as tablets.
		return (mConfig.Get<int>("screenLayout") & configClass.GetStatic<int>("SCREENLAYOUT_SIZE_MASK")) >= configClass.GetStatic<int>("SCREENLAYOUT_SIZE_LARGE");
	}


	/// <summary>
	/// Passes the device unique identifier and the given password to StringCipher.Encrypt and
	/// returns its result.
	/// </summary>
	public string getEncryptedUserId(string password) {
		string uuid = SystemInfo.deviceUniqueIdentifier;
		return StringCipher.Encrypt (uuid, password); 
	}
}
