/*
 * Base class for popup windows, which open and close through a scale tween. On Awake the shadow
 * fades in to get_shadow_alpha and the window is shrunk to 0.01 scale. show plays the open sound
 * and scales the window to full size, then calls OnWindowShow, which shows the ad banner for most
 * window types. hide fades the shadow and scales the window down, then OnEndHide runs the close
 * hooks in order and destroys the object. Subclasses supply the window type, Init, OnWindowClose
 * and OnBack.
 */
using System;
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public WindowData windowData;
    public Transform window = null;
    public UISprite backgound_shadow = null;

    public bool custom_sound_open = false;
    /// <summary>
    /// With custom_sound_open set and this name left empty, the window opens silently; the close
    /// sound fields work the same way.
    /// </summary>
    public string sound_name_open = string.Empty;

    public bool custom_sound_close = false;
    public string sound_name_close = string.Empty;

    /// <summary>
    /// Called with windowData once the window has finished hiding, just before the object is
    /// destroyed.
    /// </summary>
    internal Action<WindowData> OnWindowCloseAction;
    
    internal virtual float get_shadow_alpha()
    {
        return 0.66f;
    }

    internal virtual bool CanShowBanner()
    {
        return false;
    }

    public virtual EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_invalid;
    }

    public virtual bool OnlyOneInList()
    {
        return true;
    }

    public virtual void Init(object init_params)
    {
    }

	void Awake()
	{
        if (backgound_shadow != null)
		    TweenAlpha.Begin(backgound_shadow.gameObject, 0.3f, get_shadow_alpha());
        if (window != null)
            window.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
	}

    public void show()
    {
        if (custom_sound_open)
        {
            if (sound_name_open != string.Empty)
                SoundManager.PlayFX(sound_name_open, false);
        }
        else
        {
            SoundManager.PlayFX("window-open", false);
        }
        if (window != null)
        {
            SlotTweenScale ts = SlotTweenScale.Begin(window.gameObject, ETweenType.window_show, Vector3.one);
            ts.eventReceiver = gameObject;
            // The handler is named by a string here, so renaming OnWindowShow also requires
            // changing this name.
            ts.functionName = "OnWindowShow";
        }
        else
            OnWindowShow();
    }

    public virtual void OnWindowShow()
    {
        EGameWindow windowType = GetWindowType();
        // These three types are excluded here and in OnEndHide, so the banner is shown and hidden
        // for the same windows.
        if (!windowType.Equals(EGameWindow.wnd_help) && !windowType.Equals(EGameWindow.wnd_add_found) && !windowType.Equals(EGameWindow.wnd_promo))
            GoogleAdsHandler.ShowBanner();
    }

    public virtual void hide()
    {
        if (custom_sound_close)
        {
            if (sound_name_close != string.Empty)
                SoundManager.PlayFX(sound_name_close, false);
        }
        else
        {
            SoundManager.PlayFX("window-close", false);
        }
        if (backgound_shadow != null)
            TweenAlpha.Begin(backgound_shadow.gameObject, 0.3f, 0f);
        if (window != null)
        {
            SlotTweenScale ts = SlotTweenScale.Begin(window.gameObject, ETweenType.window_hide, Vector3.one);
            ts.eventReceiver = gameObject;
            ts.functionName = "OnEndHide";
        }
        else
            OnEndHide();
    }

    /// <summary>
    /// Runs the subclass hook first, then tells WindowManager and any listener, and destroys the
    /// object last, so each callback still sees a live window.
    /// </summary>
    void OnEndHide()
    {
        OnWindowClose();
        WindowManager.OnWindowClose(this);
        if (OnWindowCloseAction != null)
        {
            OnWindowCloseAction(windowData);
        }
        EGameWindow windowType = GetWindowType();
        if (!windowType.Equals(EGameWindow.wnd_help) && !windowType.Equals(EGameWindow.wnd_add_found) && !windowType.Equals(EGameWindow.wnd_promo))
            GoogleAdsHandler.HideBanner();
        Destroy(gameObject);
    }

    public virtual void OnWindowClose()
    { 
    }

    /// <summary>
    /// By default the back action closes the window with the normal animation.
    /// </summary>
    public virtual void OnBack()
    {
        hide();
    }
}
