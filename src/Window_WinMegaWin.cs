/*
 * Mega-win celebration: OnWindowShow waits 3 s, enables its camera and plays its animation
 * forward. NGUI's finished callback then calls hide by name. The back action does nothing.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Window_WinMegaWin : WindowBase {

    public GameObject myCamera;
    public Animation myAnim;

    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_mega_win;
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
        // The returned ActiveAnimation receives the finished callback that calls hide on this
        // object.
        ActiveAnimation aa = ActiveAnimation.Play(myAnim, AnimationOrTween.Direction.Forward);
        aa.eventReceiver = this.gameObject;
        aa.callWhenFinished = "hide";
    }
    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void OnBack() {
        //не обрабатывается
    }
}
