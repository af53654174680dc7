/*
 * Lobby screen with intro music. The static firstEnter flag survives between visits, so an
 * interstitial shows on every lobby start except the first of the session.
 */
using UnityEngine;


public class ScreenLobby : ScreenBase
{
	private static bool firstEnter = true;

    private bool adShown;

	public override EScreen GetScreenType()
	{
		return EScreen.lobby;
	}
	
	public override void Start()
    {
		base.Start();

        if (!firstEnter) 
		{
			GoogleAdsHandler.ShowInterstitial();
		}

        firstEnter = false;
	}
	
	private void on_button_play()
	{
		ScreenManager.load_screen(EScreen.slots);
	}

	
	/// <summary>
	/// The first back press shows an interstitial; a later press schedules a notification and
	/// quits.
	/// </summary>
	public override void OnBack()
	{
		if (!adShown)
		{
			GoogleAdsHandler.ShowInterstitial();
			adShown = true;
		}
		else
		{
			NotificationUtils.StartNotification();
			Application.Quit();
		}
	}

	public override string GetBackgroundClipName()
	{
		return "intro";
	}

    public override float GetBackgroundVolume()
    {
        return 1f;
    }

    public override float GetBackgroundPitch()
    {
        return 1f;
    }

}
