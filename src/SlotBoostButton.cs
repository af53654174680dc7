/*
 * Slides a boost panel in and out and spends crystals on a boost. The button is disabled while the
 * player's boost counter is above zero, tracked through the static Player.onBoostChanged event.
 * canHidePanel becomes true only once the panel has finished sliding in, and the panel's buttons
 * target this object only then, so no choice or hide can start mid-slide.
 */
using UnityEngine;
using HighRoller;

public class SlotBoostButton : MonoBehaviour
{

    /// <summary>
    /// The panel slides along x from -1050 to -480 in the parent's space.
    /// </summary>
    Vector3 start_position = new Vector3(-1050f, 186f, -5f);
    Vector3 finish_position = new Vector3(-480f, 186f, -5f);

    private GameObject boost_panel;
    private bool canHidePanel = false;

    public BoxCollider m_collider;
    public UISprite spriteBg;
    public UISprite spriteIco;
    public UILabel labelBoost;
    public GameObject boostPanel;

    private void Awake() {
        Player.onBoostChanged += OnBoostCountChanged;
        if (World.player.get_boost_counter() > 0) {
            SetButtonEnable(false);
        }
    }
    private void OnBoostCountChanged() {
        SetButtonEnable(World.player.get_boost_counter() == 0);
    }

    private void SetButtonEnable(bool _enable) {
        m_collider.enabled = _enable;
        spriteIco.color = _enable ? Color.white : Color.gray;
        labelBoost.color = _enable ? Color.white : Color.gray;
    }

    /// <summary>
    /// While the panel is sliding in, boost_panel is set but canHidePanel is false, so HidePanel
    /// ignores this click.
    /// </summary>
    private void OnClick() {
        if (World.player.get_boost_counter() > 0) { return; }
        if (boost_panel == null) {
            ShowPanel();
        }
        else {
            HidePanel();
        }
    }

    private void ShowPanel() {
        if (canHidePanel) { return; }

        boost_panel = Instantiate(boostPanel) as GameObject;
        boost_panel.transform.parent = transform.parent;
        boost_panel.transform.localScale = Vector3.one;
        boost_panel.transform.localPosition = start_position;
        var tween = TweenPosition.Begin(boost_panel, 0.4f, finish_position);
        // The tween calls back by method name, so OnShowPanel must keep that name.
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnShowPanel";
    }

    private void OnShowPanel() {
        SetEventReceiver(true);
        canHidePanel = true;
    }

    private void SetEventReceiver(bool _set) {
        var buttons = boost_panel.GetComponentsInChildren<UIButtonMessage>();
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].target = _set ? this.gameObject : null;
        }
    }

    private void HidePanel() {
        if (!canHidePanel) { return; }
        var tween = TweenPosition.Begin(boost_panel, 0.4f, start_position);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnHidePanel";
    }

    private void OnHidePanel() {
        Destroy(boost_panel);
        canHidePanel = false;
    }


    void on_boost(GameObject go) {
        var btn = go.GetComponent<UIButtonMessage>();
        // The same number is both the crystal price and the boost count: with 5 here and 3
        // crystals the buy window opens; with 10 crystals, 5 are spent and the counter is set to
        // 5.
        int counter = btn.int_parametr;
        // Targets are cleared first so a second press cannot act while the panel slides out.
        SetEventReceiver(false);
        HidePanel();
        if (World.player.get_crystals_count() < counter) {
            ShowBuyCrystalsWindow();
        } else {
            AddBoost(counter);
        }
    }

    private void ShowBuyCrystalsWindow() {
        WindowManager.show_window(EGameWindow.wnd_add_gems, null, null);
    }
    
    private void AddBoost(int counter) {
        SoundManager.PlayFX("Boost Purchase");
        World.player.update_crystals_count(-counter);
        World.player.set_boost_counter(counter);
    }

    private void OnDestroy() {
        // Needed because the event is static and would otherwise keep calling this button after it
        // is destroyed.
        Player.onBoostChanged -= OnBoostCountChanged;
    }
}
