/*
 * Wheel-of-fortune window shell: it uses a 0.88 shadow alpha, allows banners and ignores the back
 * action.
 */
using UnityEngine;

public class Window_WheelOfFortune : WindowBase
{
    internal override float get_shadow_alpha()
    {
        return 0.88f;
    }
    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_wheel_fortune;
    }
    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void OnBack()
    {

    }
}
