/*
 * Drives a timed bonus button. When the next-bonus time has passed, the timer label reads READY
 * and the clock sprite pulses. A click then resets the timer, adds the bonus coins, opens the
 * bonus window and restarts the countdown. TimerManager's bonus expiry event switches the button
 * back to ready.
 */
using UnityEngine;

public class BonusByTimerButton : MonoBehaviour {
	public UISprite clockSprite;
	public BoxCollider _collider;
	public TimerView timerView;

	void Awake() {
		TimerManager.OnTimerExpire += OnTimerExpire;

		SetBtnEnable(World.player.get_next_bonus_time() <= System.DateTime.Now);
	}

	void OnTimerExpire(ETimer timer) {
		if(timer == ETimer.bonus) {
			timerView.Stop();
			SetBtnEnable(true);
		}
	}

	void OnClick() {
		// A click does nothing while the timer view reports that it is enabled.
		if(timerView.isEnable())
			return;

		update_bonus();
	}

	void SetBtnEnable(bool _enable) {
		if(timerView != null && timerView.labelTimer != null) {
			if(_enable)
			{
				timerView.Stop();
				timerView.labelTimer.text = "READY";
				timerView.labelTimer.color = Color.white;
			} else {
				timerView.labelTimer.color = Color.white;
				timerView.Play();
			}
		}

		if(clockSprite != null)  {
			if(_enable)
			{
				// Scales the sprite to 105% and back over 0.8 seconds each way, repeating; the
				// disabled branch below removes this tween and restores the sprite.
				TweenScale twScale = TweenScale.Begin(clockSprite.gameObject, 0.8f, clockSprite.transform.localScale * 1.05f);
				twScale.from = clockSprite.transform.localScale;
				twScale.style = UITweener.Style.PingPong;
			} else {
				TweenScale twScale = clockSprite.gameObject.GetComponent<TweenScale>();
				if(twScale != null) Destroy(twScale);
				
				clockSprite.color = Color.white;
				clockSprite.MakePixelPerfect();
			}
		}
	}

	void update_bonus() {
		World.player.reset_next_bonus_time();
		World.player.update_monets(World.player.get_bonus_coins());

		WindowManager.show_window(EGameWindow.wnd_bonus_by_timer);

		SoundManager.PlayFX("sfx_alchemy_game_over");
		SetBtnEnable(false);		
	}

	void OnDestroy() {
		TimerManager.OnTimerExpire -= OnTimerExpire;
	}
}
