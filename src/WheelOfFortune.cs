/*
 * Runs a fortune wheel whose prize is drawn at random before the spin, and the spin is aimed to
 * stop on that prize's sector. GUIWheelOfFortuneHandler builds the prize amounts in Start and
 * hands them to WheelWinManager for the labels. WheelGo picks the win and tweens the wheel through
 * SetValue, and OnRotationFinish pauses before ShowResult credits the player and opens the result
 * window. FortuneWheelHandler turns the wheel by dragging and stores the drag direction in
 * leftRotate, which FortuneArrowHandler reads to bend the pointer as pegs pass it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

[Obfuscation(Exclude = true)]
class FortuneArrowHandler : MonoBehaviour
{
    public FortuneWheelHandler fortuneWheelHandler;

    void OnTriggerStay(Collider other)
    {
        // Screen positions show which side of the arrow the peg is on; the arrow bends only once
        // the peg has passed its centre in the direction of spin.
        Vector3 ArrowScreenPoint = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 PegScreenPoint = Camera.main.WorldToScreenPoint(other.transform.position);
        if (fortuneWheelHandler.leftRotate)
        {
            if (PegScreenPoint.x <= ArrowScreenPoint.x)
            {
                // Vector2.Angle is unsigned, from 0 to 180, so the spin direction supplies the
                // sign: negative for a left spin, positive for a right one.
                float angle = Vector2.Angle(Vector3.down, Vector3.Normalize(other.transform.position - transform.position));
                transform.localEulerAngles = new Vector3(0, 0, -angle);
            }
        }
        else
        {
            if (PegScreenPoint.x >= ArrowScreenPoint.x)
            {
                float angle = Vector2.Angle(Vector3.down, Vector3.Normalize(other.transform.position - transform.position));
                transform.localEulerAngles = new Vector3(0, 0, angle);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        SoundManager.PlayFX("wheel_click", false, 0.94f, 1f);
        TweenRotation tr = TweenRotation.Begin(gameObject, 0.1f, Quaternion.identity);
        // Each peg leaving the trigger clicks and swings the arrow back from 42 degrees to rest in
        // 0.1 seconds.
        tr.from = new Vector3(0, 0, fortuneWheelHandler.leftRotate ? -42 : 42);
    }
}

[Obfuscation(Exclude = true)]
public class FortuneWheelHandler : MonoBehaviour
{
    public GUIWheelOfFortuneHandler GUIFortuneHandler;

    private bool _rotateProcess = false;
    private bool rotateProcess
    {
        get { return _rotateProcess; }
        set { _rotateProcess = value; }
    }

    float startAngle;

    internal BoxCollider _BoxCollider;

    void Awake()
    {
        _BoxCollider = transform.GetComponent<BoxCollider>();
        _BoxCollider.isTrigger = false;
    }

    [Obfuscation(Exclude = true)]
    public bool leftRotate = false;

    #region UI_WHEEL

    [Obfuscation(Exclude = true)]
    void OnDrag(Vector2 delta)
    {
        if (!rotateProcess)
            return;

        Vector3 mouse_posInWorldSpace = UICamera.currentCamera.ScreenToWorldPoint((Vector3)UICamera.currentTouch.pos) / 0.004166667f;

        if (mouse_posInWorldSpace.y < 0)
            return;

        // The sign of the horizontal drag sets leftRotate, which the arrow uses to pick its bend
        // direction.
        leftRotate = (delta.x < 0);

        // The angle from the right axis is only 0 to 180 degrees, so whether the pointer is above
        // or below the wheel's centre decides if it is subtracted from or added to startAngle.
        float angle = Vector2.Angle(Vector3.right, (transform.localPosition - mouse_posInWorldSpace).normalized);
        Vector3 currentRotate = transform.localEulerAngles;
        currentRotate.z = mouse_posInWorldSpace.y > transform.localPosition.y ? (startAngle - angle) : (startAngle + angle);
        transform.localEulerAngles = currentRotate;
    }
}
#endregion

public class WheelOfFortuneData
{
    internal string scatter = WheelWin.scatter.ToString();
    internal string treasury = WheelWin.treasury.ToString();
    internal string bonus = WheelWin.bonus.ToString();
    internal string crystals = WheelWin.crystals.ToString();
    internal string wild = WheelWin.wild.ToString();
    internal string magic_box = WheelWin.magic_box.ToString();
}

public class WheelOfFortuneResult
{
    public int count = 0;
    public string textureName = string.Empty;
    public string spriteName = string.Empty;
    public string name = string.Empty;
}

[Obfuscation(Exclude = true)]
public class GUIWheelOfFortuneHandler : MonoBehaviour
{
    [SerializeField]
    private WheelWinManager m_WinMngr;

    private WheelWinExt m_ext_win;

	public Transform wheel;
	public FortuneWheelHandler wheelHandler;
    public GameObject buttonPush;

    public static bool IsActive = false;

    private WheelOfFortuneData wheelOfFortuneData;

    public static bool wheelIsStarted = false;

    private static GUIWheelOfFortuneHandler instance = null;

    public static float maxTime = 3.0f;

    public static void Replay()
    {
        if (instance != null)
        {
            instance.EnableButton(true);
            instance.isReplay = true;
            instance.wheelHandler._BoxCollider.enabled = true;
            // Running Start again rolls new amounts and a new magic-box kind, and with isReplay
            // set ShowResult keeps the stored purchase bonus.
            instance.Start();
        }
    }

    private bool isReplay = false;

    private Dictionary<WheelWin, int> win_dic = new Dictionary<WheelWin, int>();
    void Start()
    {
        OnGetWheelData(this.wheelOfFortuneData, null);
        // A new dictionary is needed on each run because Replay calls Start again and Add throws
        // on a key already present.
        win_dic = new Dictionary<WheelWin, int>();
        win_dic.Add(WheelWin.bonus, 30);
        win_dic.Add(WheelWin.wild, 30);
        win_dic.Add(WheelWin.scatter, 30);
        win_dic.Add(WheelWin.crystals, 10);
        
        // 70% chance of an extra pack, otherwise a discount.
        m_ext_win = (UnityEngine.Random.Range(0, 100) < 70) ? WheelWinExt.extra_pack : WheelWinExt.discount;

        // An extra pack gives 10 of each mark; a discount replaces this with 50, 100 or 150.
        int magicBoxPrize = 10;
        if (m_ext_win == WheelWinExt.discount)
        {
            // Range's upper bound is exclusive for ints, so discountSteps is 1 to 3 and the discount
            // is 50, 100 or 150.
            int discountSteps = UnityEngine.Random.Range(1, 4);
            magicBoxPrize = discountSteps * 50;
        }
        win_dic.Add(WheelWin.magic_box, magicBoxPrize);
        float coins = World.player.get_bonus_coins();
        int treasuryRoll = UnityEngine.Random.Range(0, 3);
        float treasuryFactor = 1f;
        // The roll of 0, 1 or 2 gives half, the same or double the player's bonus coins,
        // truncated: 150 coins yields 75, 150 or 300.
        if (treasuryRoll == 0) treasuryFactor = 0.5f; if (treasuryRoll == 2) treasuryFactor = 2.0f;
        win_dic.Add(WheelWin.treasury, (int)(coins * treasuryFactor));

        m_WinMngr.Init(win_dic, m_ext_win);
    }

    void Awake()
    {
        instance = this;
        wheelIsStarted = false;
        GUIWheelOfFortuneHandler.IsActive = true;
    }

    void OnDestroy()
    {
        GUIWheelOfFortuneHandler.IsActive = false;
        GUIWheelOfFortuneHandler.wheelIsStarted = false;
    }

    private void OnGetWheelData(object sender, System.EventArgs e)
    {
        if (this == null || sender == null)
            return;
        WheelOfFortuneData data = (WheelOfFortuneData)sender;
        this.wheelOfFortuneData = data;
        wheelHandler._BoxCollider.enabled = true;
    }

    public void EnableButton(bool enable)
    {
        buttonPush.GetComponent<BoxCollider>().enabled = enable;
    }

    internal void WheelGo()
    {
        WheelResult();
        SoundManager.PlayFX("wheel_fortune_spin");
        // Disabling the push button before the tween keeps a second spin from starting mid-turn.
        EnableButton(false);
        currentAngle = wheel.localEulerAngles.z;
        // Two full turns plus 60 degrees per step of the win's enum value, moved by up to 24
        // degrees so the pointer stays inside that sector; e.g. value 2 lands between 816 and 864.
        float target = 720 + (int)chosenWin * 60 + UnityEngine.Random.Range(-24f, 24f); 
        // The tween starts from the current angle but ends at an absolute angle, so a given win
        // always stops on the same sector; each step calls SetValue and the end calls
        // OnRotationFinish.
        TweenValue tv = TweenValue.Begin(gameObject, 3f, target);
        tv.duration = 3f;
        tv.from = currentAngle;
        tv.method = UITweener.Method.EaseOut;
        tv.target = transform;
        tv.customFunction = "SetValue";
        tv.eventReceiver = gameObject;
        tv.callWhenFinished = "OnRotationFinish";
    }
	
	private WheelWin GetWinByChance( int val )
	{
		WheelWin win = WheelWin.magic_box;
		// val runs from 0 to 99: crystals, treasury, bonus, wild and scatter take 16 values each
		// and magic_box the last 20, e.g. 40 gives bonus and 85 magic_box.
		if(val < 16)win = WheelWin.crystals;
		else if( val < 32 )win = WheelWin.treasury;
		else if( val < 48 )win = WheelWin.bonus;
		else if( val < 64 )win = WheelWin.wild;
		else if( val < 80 )win = WheelWin.scatter;
		return win;
	}
	
	private void WheelResult()
	{
		chosenWin = GetWinByChance( UnityEngine.Random.Range(0, 100) );
	}

    // choose available wheel win
    WheelWin chosenWin = WheelWin.bonus;

    void OnGoClick()
    {
    }
	
	void SetValue(float val)
	{
		wheel.localEulerAngles = new Vector3( 0, 0, val );
	}

	private float currentAngle;
	
	[Obfuscation(Exclude = true)]
	void OnRotationFinish()
	{
        SoundManager.StopFX("wheel_fortune_spin");
        // With no target to move, this tween is only a 0.8-second pause before ShowResult.
        var delayTween = TweenValue.Begin(gameObject, 0.8f, 10);
        delayTween.target = null;
        delayTween.eventReceiver = gameObject;
        delayTween.callWhenFinished = "ShowResult";
	}
	
	[Obfuscation( Exclude = true )]
	void ShowResult()
	{
        if ( Util.debug )
			Debug.Log( "RESULT = " + chosenWin );
        Dictionary<string, string> wdic = new Dictionary<string, string>();
        // chosenWin is always a key added in Start, so this lookup finds a value.
        int cnt = win_dic[chosenWin];
        // On a first run the stored purchase bonus is cleared before the prize is applied; a
        // replay keeps it.
        if (!isReplay) World.player.set_wheel_purchase_bonus(0);
        // Each case adds an "anim" or "texture" entry and a "text" entry to wdic for the result
        // window, then credits cnt to the player.
        switch (chosenWin)
        {
            case WheelWin.bonus:
                wdic.Add("anim", "bonus");
                World.player.update_extra_bonus_count(cnt);
                wdic.Add("text", "+ " + cnt.ToString());
                break;
            case WheelWin.crystals:
                wdic.Add("texture", "wheel_crystal");
                wdic.Add("text", "+ " + cnt.ToString());
                World.player.update_crystals_count(cnt);
                break;
            case WheelWin.magic_box:
                wdic.Add("texture", "wheel_gift");
                wdic.Add("text", WheelWinManager.GetWinText(cnt.ToString(), m_ext_win));
                switch (m_ext_win)
                {
                    case WheelWinExt.discount:
                        // The discount is also kept in a field so OnClose can set it again once
                        // the window is confirmed.
                        this.wheel_purchase_bonus = cnt;
                        World.player.set_wheel_purchase_bonus(cnt);
                        break;
                    case WheelWinExt.extra_pack:
                        // An extra pack adds cnt to all three mark counts.
                        World.player.update_extra_scatter_count(cnt);
                        World.player.update_extra_bonus_count(cnt);
                        World.player.update_extra_wild_count(cnt);
                        break;
                }
                break;
            case WheelWin.scatter:
                wdic.Add("anim", "scatter");
                wdic.Add("text", "+ " + cnt.ToString());
                World.player.update_extra_scatter_count(cnt);
                break;
            case WheelWin.treasury:
                wdic.Add("texture", "wheel_gold");
                wdic.Add("text", "+ " + cnt.ToString() + " " + Localization.Get("lbl_coins"));
                World.player.update_monets(cnt);
                break;
            case WheelWin.wild:
                wdic.Add("anim", "wild");
                wdic.Add("text", "+ " + cnt.ToString());
                World.player.update_extra_wild_count(cnt);
                break;
        }
        WindowManager.show_modal_window(EGameWindow.wnd_win_wheel_fortune, wdic, OnClose);
	}
	/// <summary>
	/// Stays 0 unless this run's win was a discount magic box.
	/// </summary>
	int wheel_purchase_bonus = 0;
	void OnClose(WindowData sender)
	{
		// returnParameters is unboxed as bool, so the window must return one.
		if((bool)sender.returnParameters)
		{
			// Only a true result sets the bonus again and hides the wheel window; false leaves
			// both as they are.
			World.player.set_wheel_purchase_bonus(wheel_purchase_bonus);
			window.hide();
		}
	}

	public WindowBase window;
}
