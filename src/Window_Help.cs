/*
 * Help window that only reports its type and allows a banner.
 */
using UnityEngine.SocialPlatforms;

public class Window_Help : WindowBase {

	public override EGameWindow GetWindowType() {
		return EGameWindow.wnd_help;
	}

    internal override bool CanShowBanner()
    {
        return true;
    }
}
