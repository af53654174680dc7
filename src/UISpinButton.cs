/*
 * A spin button that starts a spin on one click and stops it on the next, following the slot
 * controller's events. The isStopButton flag decides what the next click does. While a spin runs
 * the button is locked: its collider is off and its non-label widgets are gray. It unlocks once
 * stopping is allowed or the spin ends. In auto-spin mode it stays locked across spins, until auto
 * mode is switched off between spins.
 */
using UnityEngine;

public class UISpinButton : MonoBehaviour
{
    public BoxCollider _collider;
    public UILabel labelSpin;

    bool isStopButton;
    /// <summary>
    /// Starts as an empty array, so LockWidgets has something to loop over if an event arrives
    /// before Awake fills it.
    /// </summary>
    UIWidget[] widgets = new UIWidget[0];

    void Awake()
    {
        // Collected once, so widgets added under the button later are never tinted.
        widgets = gameObject.GetComponentsInChildren<UIWidget>();

        UISlotController.OnSpinCancelEvent += OnSpinCancelEvent;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnStopEvent += OnStopEvent;
        UISlotController.OnCanStopEvent += OnCanStopEvent;
        UIAutoSpinButton.OnAutoSpinModeEvent += OnAutoSpin;
    }

    void OnSpinEvent()
    {
        if (UIAutoSpinButton.AutoMode)
        {
            LockWidgets(true);
        }
    }

    void OnAutoSpin(bool autoSpin)
    {
        // Auto switched off between spins: the stop event that kept the button locked has passed.
        if (!autoSpin && !UISlotController.isPlaying)
        {
            LockWidgets(false);
        }
    }

    void OnSpinCancelEvent()
    {
        isStopButton = false;
        LockWidgets(false);
    }

    void OnStopEvent()
    {
        // In auto mode the next spin follows at once, so the button stays locked here and is
        // unlocked only by OnAutoSpin or a cancel.
        if (!UIAutoSpinButton.AutoMode)
        {
            LockWidgets(false);
        }
        labelSpin.text = Localization.Get("lbl_spin");
        isStopButton = false;
    }

    void OnCanStopEvent()
    {
        if (!UIAutoSpinButton.AutoMode)
        {
            labelSpin.text = Localization.Get("lbl_stop");
            isStopButton = true;
            LockWidgets(false);
        }
    }

    /// <summary>
    /// The first click marks the button as a stop button and locks it until OnCanStopEvent unlocks
    /// it with the stop label. The second click calls Stop and locks it again, and OnStopEvent then
    /// restores the spin label and clears the flag.
    /// </summary>
    void OnClick()
    {
        if (isStopButton)
        {
            UISlotController.instance.Stop();
            LockWidgets(true);
        }
        else
        {
            isStopButton = true;
            LockWidgets(true);
            UISlotController.instance.Spin();
        }
    }

    void LockWidgets(bool _lock)
    {
        if (_collider != null)
        {
            _collider.enabled = !_lock;
        }
        for (int i = 0; i < widgets.Length; i++)
        {
            // Labels keep their colour, so the spin or stop text stays readable while the rest of
            // the button is gray.
            if (widgets[i] is UILabel)
            {
                continue;
            }
            widgets[i].color = _lock ? Color.gray : Color.white;
        }
    }

    /// <summary>
    /// The handlers are attached to static events, so they must be detached here or the events
    /// would keep calling this destroyed button.
    /// </summary>
    void OnDestroy()
    {
        UISlotController.OnSpinCancelEvent -= OnSpinCancelEvent;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnStopEvent -= OnStopEvent;
        UISlotController.OnCanStopEvent -= OnCanStopEvent;
        UIAutoSpinButton.OnAutoSpinModeEvent -= OnAutoSpin;
    }
}
