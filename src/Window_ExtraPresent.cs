/*
 * Popup of type wnd_extra_marks_present that allows a banner; the rest of its behaviour comes from
 * WindowBase.
 */
using UnityEngine;

public class Window_ExtraPresent : WindowBase
{
	public override EGameWindow GetWindowType()
	{
        return EGameWindow.wnd_extra_marks_present;
	}

	internal override bool CanShowBanner()
	{
		return true;
	}
}
