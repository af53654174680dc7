/*
 * Shows a wheel-of-fortune prize from a string dictionary. "texture" selects a static material and
 * doubles its pixel-perfect size. "anim" switches to a looping sprite animation from one of three
 * atlases and starts an atlas download. "text" sets the description. wheel_again spends 10
 * crystals to replay, or opens the add-gems window when the player has fewer. on_button_ok shows
 * an interstitial and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class Window_WheelOfFortuneResult : WindowBase {
    public UILabel labelWinDescription;
    public UISprite spriteWin;
    public UITexture textureWin;
    public Material crystal;
    public Material gift;
    public Material gold;
    public UIAtlas bonus_anim;
    public UIAtlas wild_anim;
    public UIAtlas scatt_anim;


	public override EGameWindow GetWindowType() {
		return EGameWindow.wnd_win_wheel_fortune;
	}

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void Init(object init_params) {
		// Any other argument leaves the window exactly as it was laid out.
		if(init_params == null || !(init_params is Dictionary<string,string>)) return;

        Dictionary<string, string> data = (Dictionary<string, string>)init_params;
        if (data.ContainsKey("texture"))
        {
            spriteWin.enabled = false;
            // An unrecognised texture value keeps the current material but still resizes it.
            switch (data["texture"])
            {
                case "wheel_gold":
                    textureWin.material = gold;
                    break;
                case "wheel_gift":
                    textureWin.material = gift;
                    break;
                case "wheel_crystal":
                    textureWin.material = crystal;
                    break;
            }
            textureWin.MakePixelPerfect();
            // MakePixelPerfect sets the native size first; then X and Y are doubled and Z is set
            // to 1.
            textureWin.transform.localScale = new Vector3(textureWin.transform.localScale.x * 2, textureWin.transform.localScale.y * 2,1);
        }

        if (data.ContainsKey("anim"))
        {
            var downloader = spriteWin.gameObject.AddComponent<UICachedAtlasDownloader>();
            // An unrecognised anim value leaves the prefix empty.
            string prefix = "";
            if (data["anim"] == "bonus")
            {
                spriteWin.atlas = bonus_anim;
                spriteWin.spriteName = "a_bonus_01";
                prefix = "a_bonus_";
            }

            if (data["anim"] == "scatter")
            {
                spriteWin.atlas = scatt_anim;
                spriteWin.spriteName = "a_scatter_01";
                prefix = "a_scatter_";
            }

            if (data["anim"] == "wild")
            {
                spriteWin.atlas = wild_anim;
                spriteWin.spriteName = "a_wild_01";
                prefix = "a_wild_";
            }
            // The prefix matches frame names such as "a_bonus_01", and the animation plays at 15
            // frames per second, looping.
            var anim = spriteWin.gameObject.AddComponent<UISpriteAnimation>();
            anim.namePrefix = prefix;
            anim.framesPerSecond = 15;
            anim.loop = true;
            // The static texture is hidden so that only the animated sprite shows.
            textureWin.enabled = false;
            downloader.Download();
        }

        if (data.ContainsKey("text")) 
        {
            labelWinDescription.text = data["text"];
        }
	}
    void wheel_again() {
        // Set before the crystal check, so even the add-gems path leaves it false.
        windowData.returnParameters = false;
        // A replay costs 10 crystals. With 9, the add-gems window opens and this window stays up.
        if (World.player.get_crystals_count() < 10) {
            WindowManager.show_modal_window(EGameWindow.wnd_add_gems, null, null);
        }
        else {
            World.player.update_crystals_count(-10);
            hide();
            GUIWheelOfFortuneHandler.Replay();
        }
    }

    void on_button_ok() {
        windowData.returnParameters = true;
        GoogleAdsHandler.ShowInterstitial();
        hide();
    }
}
