/*
 * Big-win celebration: on show it waits 3 s, enables its camera and plays its animation forward.
 * When the animation ends, NGUI calls hide by name. The back action does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_WinBigWin : WindowBase {

    public GameObject myCamera;
    public Animation myAnim;

    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_big_win;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void OnWindowShow()
    {
        base.OnWindowShow();
        StartCoroutine(PlayAndHide());
    }
    IEnumerator PlayAndHide()
    {
        yield return new WaitForSeconds(3);
        myCamera.SetActive(true);
        ActiveAnimation aa = ActiveAnimation.Play(myAnim, AnimationOrTween.Direction.Forward);
        aa.eventReceiver = this.gameObject;
        // NGUI calls hide on this object by name when the animation finishes.
        aa.callWhenFinished = "hide";
    }

    public override void OnBack() {
        //не обрабатывается
    }
}
