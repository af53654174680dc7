/*
 * Keeps the lobby's level, experience bar, coin and gem counters and three extra-mark icons in
 * step with the player. Start subscribes five handlers to static Player events and then fills each
 * widget once from World.player. Later changes arrive as old and new values and are animated with
 * TweenValue instead of being set at once. OnDestroy removes the same five handlers so the static
 * events stop calling a destroyed component.
 */
using UnityEngine;

public class LobbyHudHandler : MonoBehaviour 
{
    public UILabel labelLevel;
    public UILabel labelExpirience;
    public UILabel labelMoneyCount;
    public UILabel labelGemsCount;
    public UISlider expProgress;
    public UISprite spriteScatterState;
    public UISprite spriteWildState;
    public UISprite spriteBonusState;
	
	void Start()
	{
		Player.onPlayerExperienceChanged += OnPlayerExperienceChanged;
        Player.onPlayerMoneyChanged += OnPlayerMoneyChanged;
        Player.onCrystalsCountChanged += OnGemsChanged;
        Player.onExtraMarksCountChanged += OnExtraChanged;
        Player.onLevelUpdated += OnLevelChanged;
        InitValues();
    }
	
	/// <summary>
	/// Each widget reference is optional: a null field is skipped, so a HUD may leave any of them
	/// unassigned.
	/// </summary>
	private void InitValues()
	{
		if( labelLevel != null )
			labelLevel.text = World.player.get_level().ToString();

		if( labelExpirience != null )
			labelExpirience.text = string.Format("{0:0}", World.player.get_experience());

		if( expProgress != null )
			expProgress.sliderValue = World.player.get_experience() / GameData.experience_for_levelup( World.player.get_level() );

		if( labelGemsCount != null )
			labelGemsCount.text = string.Format("{0:0}", World.player.get_crystals_count());

		if( labelMoneyCount != null )
			labelMoneyCount.text = string.Format("{0:0.##}", World.player.get_monets());

		if( spriteScatterState != null )
			spriteScatterState.spriteName = ( World.player.get_extra_scatter_count() > 0 ) ? "ico_scatt_on" : "ico_scatt_off";

		if( spriteWildState != null )
			spriteWildState.spriteName = ( World.player.get_extra_wild_count() > 0 ) ? "ico_wild_on" : "ico_wild_off";

		if( spriteBonusState != null )
			spriteBonusState.spriteName = ( World.player.get_extra_bonus_count() > 0 ) ? "ico_bonus_on" : "ico_bonus_off";		
	}
	
	private void OnPlayerExperienceChanged( float oldValue, float newValue )
	{
		if( labelExpirience != null )
		{
			// Counts the label from the old to the new value over 0.8 seconds.
			TweenValue.BeginUILabel( labelExpirience.gameObject, labelExpirience.transform, 0.8f, oldValue, newValue, "{0:0}" );
		}

		if( expProgress != null )
		{
			// Both ends of the tween share one divisor from the current level: going from 50 to 75
			// with 100 needed slides the bar from 0.5 to 0.75.
			float maxExp = GameData.experience_for_levelup( World.player.get_level() );
			float oldProgress = oldValue / maxExp;
			float newProgress = newValue / maxExp;

			TweenValue.BeginUISlider( expProgress.gameObject, expProgress.transform, 0.8f, oldProgress, newProgress );
		}
	}
	
	private void OnPlayerMoneyChanged( float oldValue, float newValue )
	{
		// Equal old and new values start no tween, so the label keeps its text.
		if( labelMoneyCount != null && oldValue != newValue )
		{
			TweenValue tv = TweenValue.BeginUILabel( labelMoneyCount.gameObject, labelMoneyCount.transform, 0.8f, oldValue, newValue, "{0:0}" );
			tv.eventReceiver   = gameObject;
			// The tween writes whole numbers, so OnEndTweenMoney is named here to rewrite the
			// label afterwards in the two-decimal format InitValues uses.
			tv.callWhenFinished = "OnEndTweenMoney";
		}
	}

	void OnEndTweenMoney()
	{
		if( labelMoneyCount != null )
		{
			labelMoneyCount.text = string.Format("{0:0.##}", World.player.get_monets());
		}
	}
	
	private void OnGemsChanged( int oldValue, int newValue )
	{
		if( labelGemsCount != null )
		{
			TweenValue.BeginUILabel( labelGemsCount.gameObject, labelGemsCount.transform, 0.8f, oldValue, newValue, "{0:0}" );
		}
	}
	
	private void OnExtraChanged( EExtraMarkType markType, int count )
	{
		// Mark types other than these three leave all icons unchanged.
		switch(  markType )
		{
		case EExtraMarkType.scatter:
			if( spriteScatterState != null )
				spriteScatterState.spriteName = ( count > 0 ) ? "ico_scatt_on" : "ico_scatt_off";
			break;
		case EExtraMarkType.wild:
			if( spriteWildState != null )
				spriteWildState.spriteName = ( count > 0 ) ? "ico_wild_on" : "ico_wild_off";
			break;
		case EExtraMarkType.bonus:
			if( spriteBonusState != null )
				spriteBonusState.spriteName = ( count > 0 ) ? "ico_bonus_on" : "ico_bonus_off";
			break;
		}
	}
	
	private void OnLevelChanged( int level )
	{
		// The level is read back from the player rather than taken from the argument.
		if( labelLevel != null )
			labelLevel.text = World.player.get_level().ToString();
	}
	
	private void on_button_buy()
	{
		WindowManager.show_window( EGameWindow.wnd_add_found, null, null );
	}
	
	public void on_button_gems( )
	{
		WindowManager.show_window( EGameWindow.wnd_add_gems, null, null );
	}
	
	public void on_button_shop()
	{
		WindowManager.show_window( EGameWindow.wnd_shop, null, null );
	}
	
	private void on_button_settings()
	{
		WindowManager.show_window( EGameWindow.wnd_settings, null, null );
	}
	
	public void on_button_help()
	{
		WindowManager.show_window( EGameWindow.wnd_help, null, null );
	}
	
	void OnDestroy()
	{
		Player.onPlayerExperienceChanged -= OnPlayerExperienceChanged;
        Player.onPlayerMoneyChanged -= OnPlayerMoneyChanged;
        Player.onCrystalsCountChanged -= OnGemsChanged;
        Player.onExtraMarksCountChanged -= OnExtraChanged;
        Player.onLevelUpdated -= OnLevelChanged;
	}
}
