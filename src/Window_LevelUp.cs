/*
 * Level-up window. Start fills its optional labels with the player's current level, a localized
 * feature text and the level bonus. The feature text has &max_lines and &max_bet replaced by the
 * limits for that level. OnWindowShow credits the bonus coins to the player.
 */
using System;
using UnityEngine;

public class Window_LevelUp : WindowBase {

    public UILabel labelLevel;
    public UILabel labelText;
    public UILabel labelBonus;

	public override EGameWindow GetWindowType() {
		return EGameWindow.wnd_level_up;
	}

    internal override bool CanShowBanner()
    {
        return true;
    }

    void Start ()
    {
        int new_level = World.player.get_level();

        string text = Localization.Get("lbl_new_lvl_features1");
        // The second feature line is added only when the new level's maximum bet is 25 or less.
        if(GameData.max_bet(new_level) <= 25) {
            text += Localization.Get("lbl_new_lvl_features2");
        }
        text = text.Replace("&max_lines", GameData.max_lines(new_level).ToString());
        text = text.Replace("&max_bet", GameData.max_bet(new_level).ToString());


        if (labelLevel != null) {
            labelLevel.text = new_level.ToString();
        }

        if (labelText != null) {
            labelText.text = text;
        }

        if (labelBonus != null) {
            labelBonus.text = "+" + GameData.levelup_bonus(new_level).ToString() + " " + Localization.Get("lbl_coins");
        }
    }

    public override void OnWindowShow()
    {
        base.OnWindowShow();

        int new_level = World.player.get_level();
        // The bonus is credited here on every show; Start only displays it.
        float bonus = GameData.levelup_bonus(new_level);
        World.player.update_monets(bonus);
    }
}
