/*
 * Shows whether the wheel can be spun. The button is ready once the player's next wheel time has
 * passed or the wheel timer expires, and a click then restarts the wait and opens the wheel
 * window. A pulsing sprite and a "READY" label mark the ready state, and a running timer marks the
 * wait.
 */
using UnityEngine;

public class WheelOfFortuneButton : MonoBehaviour
{
    public UISprite wheelSprite;
    public BoxCollider _collider;
    public TimerView timerView;

    void Awake()
    {
        TimerManager.OnTimerExpire += this.OnTimerExpire;
        SetBtnEnable(World.player.get_next_wheel_time() <= System.DateTime.Now);
    }

    void OnTimerExpire(ETimer timer)
    {
        if (timer == ETimer.wheel_of_fortune)
        {
            timerView.Stop();
            SetBtnEnable(true);
        }
    }

    void OnClick()
    {
        // A running timer view means the wait is not over, so the click is ignored.
        if (timerView.isEnable())
            return;
        update_wheel_fortune();
    }

    private void SetBtnEnable(bool _enable)
    {
        if (timerView != null && timerView.labelTimer != null)
        {
            if (_enable)
            {
                timerView.Stop();
                timerView.labelTimer.text = "READY";
                timerView.labelTimer.color = Color.white;
            }
            else
            {
                timerView.labelTimer.color = Color.white;
                timerView.Play();
            }
        }
        if (wheelSprite != null)
        {
            if (_enable)
            {
                // Pulses the sprite between its current scale and 5% larger until the tween is
                // removed.
                TweenScale ts = TweenScale.Begin(wheelSprite.gameObject, 0.8f, wheelSprite.transform.localScale * 1.05f);
                ts.from = wheelSprite.transform.localScale;
                ts.style = UITweener.Style.PingPong;
            }
            else
            {
                TweenScale ts = wheelSprite.gameObject.GetComponent<TweenScale>();
                // Removing the pulse tween and calling MakePixelPerfect reset the sprite's size.
                if(ts != null) Object.Destroy(ts);
                wheelSprite.color = Color.white;
                wheelSprite.MakePixelPerfect();
            }
        }
    }

    private void update_wheel_fortune()
    {
        // The wait restarts before the window opens, and the button then returns to its waiting
        // state.
        World.player.reset_next_wheel_time();
        WindowManager.show_window(EGameWindow.wnd_wheel_fortune, null, null);
        SetBtnEnable(false);
    }
	
	void OnDestroy()
	{
		TimerManager.OnTimerExpire -= OnTimerExpire;
	}
}
