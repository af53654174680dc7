/*
 * Runs a double-or-nothing game after a manual win. Play enables the collider, and Update flips
 * the background between the win and lose colours every 0.1 s. A click stops the flipping, draws a
 * 50% result, shows it as the background colour, and either doubles the sum or sets it to zero.
 * The player is credited only the change. When the counting tween ends, the game either re-arms
 * for another click or resets. The file also shows the boost counter as "WIN x N" and plays a
 * growing, fading copy of the boost sprite when the counter drops to zero.
 */
using UnityEngine;

public class WinDoubleManager : MonoBehaviour {

    public delegate void Event();
    /// <summary>
    /// Raised on every lost double, after the coins have been taken back.
    /// </summary>
    public static event Event OnDoubleLoseEvent;

    public UISprite bgSprite;
    public BoxCollider _collider;
    public UILabel label_win_coins;
    public UILabel label_win_text;

    TweenValue tween_value;
    TweenColor tween_color;

    public UISprite spriteBoost;

    int click_count = 0;
    bool game = false;
    bool game_over = false;
    float time = 0.0f;
    /// <summary>
    /// win_sum is the current stake and prev_sum the amount already credited; each result sends
    /// only their difference to update_monets.
    /// </summary>
    float win_sum = 0.0f;
    /// <summary>
    /// Example: a win of 10 and a won click give win_sum 20, a credit of +10, and prev_sum 20; a
    /// following loss gives win_sum 0 and a credit of -20.
    /// </summary>
    float prev_sum = 0.0f;
    bool win = false;

    Color default_color = Color.black;
    Color win_color = new Color32(62, 194, 16, 255);
    Color lose_color = new Color32(255, 32, 32, 255);
    float blink_time = 0.1f;
    bool blink_value = true;

	// Use this for initialization
	void Awake ()
    {
        Player.onBoostChanged += OnBoostCounterChange;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnWinEvent += OnWinEvent;

        // init is true so that setting up the boost sprite at start never plays the vanishing
        // animation.
        ShowBoostCounter(World.player.get_boost_counter() != 0, true);
	}

    void OnSpinEvent()
    {
        reset();
    }

    void OnWinEvent(UISlotController.WinInfo winInfo)
    {
        if (label_win_coins != null)
        {
            label_win_coins.text = string.Format("{0:0.##}", winInfo.coins);
        }
        // Doubling is offered only for a positive win outside auto-spin mode; the label is updated
        // either way.
        if (winInfo.coins > 0f && !winInfo.auto_spin_mode)
        {
            play(winInfo.coins);
        }
    }

    void OnBoostCounterChange()
    {
        // A positive boost counter ends any double game in progress.
        if (World.player.get_boost_counter() > 0)
        {
            reset();
        }

        ShowBoostCounter(World.player.get_boost_counter() != 0);
    }

    void ShowBoostCounter(bool _show, bool init = false)
    {
        // True only when the sprite was shown and is now being hidden, that is, when the boost
        // counter has just dropped to zero.
        bool start_show_animation = spriteBoost.color == Color.white && !(_show);
        spriteBoost.color = _show ? Color.white : Color.gray;

        label_win_text.text = (_show ? "WIN x " + World.player.get_boost_counter().ToString() : "WIN");

        if (start_show_animation && !init)
        {
            // The copy sits in front (z -5, depth +20) and grows to 4x scale over 1.2 s while
            // fading to 0.2 alpha after a 0.5 s delay. It is destroyed when the scale tween ends.
            GameObject copy_boost_obj = GameObject.Instantiate(spriteBoost.gameObject) as GameObject;
            copy_boost_obj.transform.parent = spriteBoost.transform.parent;
            copy_boost_obj.transform.localScale = spriteBoost.transform.localScale;
            Vector3 _p = spriteBoost.transform.localPosition;
            _p.z = -5f;
            copy_boost_obj.transform.localPosition = _p;
            copy_boost_obj.GetComponent<UISprite>().color = Color.white;
            copy_boost_obj.GetComponent<UISprite>().depth += 20;
            TweenScale.Begin(copy_boost_obj, 1.2f, copy_boost_obj.transform.localScale * 4f);
            TweenAlpha ta = TweenAlpha.Begin(copy_boost_obj, 1.2f, 0.2f);
            ta.delay = 0.5f;
            Destroy(copy_boost_obj, 1.2f);
        }
    }

    void Start()
    {
        // The double area does not take clicks until play arms it.
        _collider.enabled = false;
    }

    public void play(float _win_sum)
    {
        game_over = false;

        prev_sum = win_sum = _win_sum;
        click_count = 0;
        // A fade to the default colour left pending by reset would otherwise overwrite the
        // blinking colours.
        if (tween_color != null) GameObject.Destroy(tween_color);
        _collider.enabled = true;
        start_blink_color();
        game = true;
        label_win_text.text = Localization.Get("lbl_double");
    }

    void start_blink_color()
    {
        // Random.Range(0, 2) returns 0 or 1, so blinking starts on either colour with equal
        // chance.
        int _random_value = Random.Range(0, 2);
        blink_value = _random_value == 1;
        set_double_color();
    }

	// Update is called once per frame
	void Update ()
    {
        if (game)
        {
            time += Time.deltaTime;
            if (time >= blink_time)
            {
                time = 0.0f;
                blink_value = !blink_value;
                set_double_color();
            }
        }
	}

    void OnClick()
    {
        click_count++;
        stop();
        // Random.Range(0, 100) returns 0 to 99, and 50 of those values are below 50, so a click
        // wins half the time.
        int _random_value = Random.Range(0, 100);
        win = _random_value < 50;
        blink_value = win;
        set_double_color();
        calc_result();
    }

    void calc_result()
    {
        // The result is read back from the colour that set_double_color has just drawn from win,
        // so it matches win.
        bool is_win_color = bgSprite.color == win_color;
        if (is_win_color)
        {
            start_won();
        }
        else 
        {
            start_lose();
        }
    }

    void set_double_color()
    {
        bgSprite.color = (blink_value == true) ? win_color : lose_color;
    }

    void start_won()
    {
        win_sum *= 2f;
        // Only the increase is credited, because prev_sum was paid out already.
        World.player.update_monets(win_sum - prev_sum);
        animate_sum();
        prev_sum = win_sum;
        SoundManager.PlayFX("double_win");
    }

    void start_lose()
    {
        game_over = true;
        win_sum = 0.0f;
        // win_sum is zero here, so the whole amount credited so far, including the original win,
        // is taken back.
        World.player.update_monets(win_sum - prev_sum);
        animate_sum();
        prev_sum = win_sum;
        SoundManager.PlayFX("double_loose");
        if (OnDoubleLoseEvent != null)
        {
            OnDoubleLoseEvent();
        }
    }

    void animate_sum()
    {
        // Counts from prev_sum to win_sum over 0.5 s, calling set_win_text at each step and
        // on_end_set_win_text at the end. Callers must update prev_sum only after this call,
        // because the tween reads the old value.
        tween_value = TweenValue.Begin(gameObject, 0.5f, win_sum);
        tween_value.from = prev_sum;
        tween_value.target = transform;
        tween_value.eventReceiver = gameObject;
        tween_value.customFunction = "set_win_text";
        tween_value.callWhenFinished = "on_end_set_win_text";
    }

    void set_win_text(float value)
    {
        label_win_coins.text = string.Format("{0:0.##}", value);
    }

    /// <summary>
    /// The collider and blinking are re-armed only after a won click that still leaves clicks; any
    /// other case resets the game.
    /// </summary>
    void on_end_set_win_text()
    {
        // At most four clicks are played (click_count counts from 1), and a loss ends the game.
        if (blink_value == true && click_count <= 3)
        {
            if (!game_over)
            {
                _collider.enabled = true;
                game = true;
            }
        }
        else
        {
            reset();
        }
    }

    void stop()
    {
        game = false;
        _collider.enabled = false;
    }

    /// <summary>
    /// Unlike reset, this sets the label to "WIN" even when it shows a boost multiplier, and it
    /// sets the colour at once instead of fading it.
    /// </summary>
    public void force_reset()
    {
        game_over = true;
        label_win_text.text = "WIN";
        stop();
        bgSprite.color = default_color;
        click_count = 0;
    }

    public void reset()
    {
        game_over = true;
        // The label is replaced only while it shows the double prompt, so a "WIN x N" boost label
        // survives a reset.
        if (label_win_text.text == Localization.Get("lbl_double"))
        {
            label_win_text.text = "WIN";
        }
        stop();
        tween_color = TweenColor.Begin(bgSprite.gameObject, 0.5f, default_color);
        click_count = 0;
    }

    void OnDestroy()
    {
        Player.onBoostChanged -= OnBoostCounterChange;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnWinEvent -= OnWinEvent;
    }
}
