/*
 * Popup whose start button and back action both close it; once it has finished closing, the match3
 * screen is loaded.
 */
using UnityEngine;

public class Window_BonusGame : WindowBase {
    
    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_bonus_game;
    }

	internal override bool CanShowBanner()
	{
		return true;
	}

	void on_button_start()
	{
		hide();
    }

    public override void OnWindowClose()
    {
        ScreenManager.load_screen(EScreen.match3);
    }

    public override void OnBack()
    {
		on_button_start();
    }
}
