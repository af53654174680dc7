/*
 * Popup that shows the player's bonus coin amount, set in Init. Closing it requests an
 * interstitial ad before the normal hide animation.
 */
using UnityEngine;

public class Window_BonusByTimer : WindowBase
{
    public UILabel labelBonus;

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_bonus_by_timer;
	}

    public override void Init(object init_params)
    {
        labelBonus.text = World.player.get_bonus_coins().ToString();
    }

	internal override bool CanShowBanner()
	{
		return true;
	}
    
	public override void hide()
	{
        GoogleAdsHandler.ShowInterstitial();
		base.hide();
	}
}
