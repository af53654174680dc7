/*
 * Runs one spin cycle of the slot. Spin checks funds, charges the bet, starts the SlotModel spin
 * and raises OnSpinEvent. The stop of the last baraban calls OnAllBarabansStop, which settles the
 * win, free spins, boosts, extra marks, big wins and level-ups, then raises OnStopEvent and
 * OnWinEvent. The static isPlaying flag blocks a new spin until that settlement. In auto mode, the
 * next spin starts from a delayed coroutine or after the queued windows close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISlotController : MonoBehaviour {
	public class WinInfo {
		public float coins;
		public bool auto_spin_mode;
	}

	public delegate void Event();
	public delegate void EventGameMark(EExtraMarkType markFound, int count);
	public delegate void EventWin(WinInfo winInfo);

	public static event Event OnSpinEvent;
	public static event Event OnSpinCancelEvent;
	public static event Event OnStopEvent;

	public static event Event AnimateBonusEvent;
	public static event Event AnimateScatterEvent;
	public static event Event OnCanStopEvent;

	public UILabel feedbackLabel;

	public static event EventWin OnWinEvent;

	public static event EventGameMark OnGameMarkFound;

	public UIBaraban[] barabans;
	public UIAtlas InterfaceAtlas;
	public UIAtlas marksAtlas;
	public UIAtlas bonusAtlas;
	public UIAtlas scatAtlas;
	public UIAtlas wildAtlas;
	public UILinesManager m_lines_manager;

	public static bool isPlaying;

	public AudioClip barabansClip;

	SlotModel m_slot;
	Player m_player;
	bool auto_spin_mode; // = false;
	AudioSource barabansSource;

	internal bool last_spin_is_free;

	string[] feedbackClipNames = { 
		"bravo",
		"excptional",
		"good job",
		"High Five",
		"Look at you",

		"nice going",
		"Nothing can stop you",
		"Number one",
		"phenomenal",
		"Right On",
		
		"Rockstar",
		"sensational",
		"Spectacular",
		"superstar",
		"that's the way you do it",
		
		"unstopable",
		"wonderfull",
		"You make it look easy",
		"you're the best"
	};

	public float volume = 1.0f;
	public float pitch = 1.0f;

	public static UISlotController instance = null;

	void Awake() {
		instance = this;
		m_player = World.player;
	}

	void Start() {
		m_slot = new SlotModel();
		m_slot.InitAtlases(this.OnInitedSlotModel);
		m_lines_manager.Init(m_slot, this);

		// profile
		m_player.set_free_spins_count(m_player.get_free_spins_count());
		m_slot.checkExtra(EExtraMarkType.bonus, m_player.get_extra_bonus_count());
		m_slot.checkExtra(EExtraMarkType.wild, m_player.get_extra_wild_count());
		m_slot.checkExtra(EExtraMarkType.scatter, m_player.get_extra_scatter_count());
		// profile

		Player.onFreeSpinCountChanged += OnFreespinsCountChanged;
		Player.onExtraMarksCountChanged += OnExtraMarkCountChanged;
		Player.onLinesCountUpdated += OnLinesCountChanged;

		UIBaraban.OnBarabanStop += OnBarabanStop;
	}

	void OnFreespinsCountChanged(int count) {
		SoundManager.PlayBackgroundMusic(); // обновим бг музыку
	}

	void OnLinesCountChanged(int lines_count) {
		// show lines
		m_lines_manager.ShowCurrentLines(lines_count);
	}

	void OnExtraMarkCountChanged(EExtraMarkType markType, int count) {
		m_slot.checkExtra(markType, count);
	}

	void OnInitedSlotModel() {
		m_slot.GenerateBarabans(this);
	}

	internal void Spin() {
		m_lines_manager.ResetAnimation();

		auto_spin_mode = UIAutoSpinButton.AutoMode;
		if(UISlotController.isPlaying) {
			return;
		}

		// Free spins skip the balance check and the charge. For example, a bet of 2 on 10 lines
		// needs 20 coins; with 15 coins and no free spins, the spin is cancelled, auto mode is
		// turned off and wnd_add_found opens if it is not already listed.
		bool freeSpin = m_player.get_free_spins_count() > 0;
		float moneyNeed = m_player.get_last_bet() * m_player.get_last_bet_lines();
		if(moneyNeed > m_player.get_monets() && !freeSpin) {
			SetAutoSpinMode(false);
			if(!WindowManager.contains_window(EGameWindow.wnd_add_found)) {
				WindowManager.show_window(EGameWindow.wnd_add_found);
			}

			if(OnSpinCancelEvent != null) {
				OnSpinCancelEvent();
			}
			return;
		}

		SoundManager.PlayFX("Spin Button");

		UISlotController.isPlaying = true;

		if (!freeSpin){
			m_player.update_monets(-moneyNeed);
		}

		// Experience and total bets grow by the full stake even on a free spin. A free spin also
		// passes 0.2 instead of 1.0 as the last argument to the model spin.
		m_player.update_experience(moneyNeed);
		m_player.update_total_bets(moneyNeed);
		m_slot.Spin(m_player.get_last_bet(), m_player.get_last_bet_lines(), barabans, freeSpin ? 0.2f : 1.0f);

		if(OnSpinEvent != null) {
			OnSpinEvent();

			if (SoundManager.enable_sound) {
				// The reel sound starts only when something listens to OnSpinEvent and sound is
				// enabled; OnAllBarabansStop stops it.
				barabansSource = NGUITools.PlaySound(barabansClip, volume, pitch);
			}
		}

		StartCoroutine(RunStopEvent());
	}

	System.Collections.IEnumerator RunStopEvent() {
		yield return new WaitForSeconds(0.2f);

		if(OnCanStopEvent != null) {
			OnCanStopEvent();
		}
	}

	void OnBarabanStop(UIBaraban baraban) {
		if(baraban.id == barabans.Length - 1) {
			OnAllBarabansStop();
		}
	}

	internal void Stop() {
		if (UISlotController.isPlaying) {
			m_slot.Stop(barabans);
			SoundManager.PlayFX("stop_button");
		}		
	}

	void OnAllBarabansStop() {
		last_spin_is_free = m_player.get_free_spins_count() > 0;

		if(barabansSource != null) {
			barabansSource.Stop();
		}

		// stop long fx
		SoundManager.StopLongFX();

		auto_spin_mode = UIAutoSpinButton.AutoMode;

		// The free-spin multiplier is applied before the boost. For example, a win of 10 during a
		// free spin becomes 30, and with a boost counter of 2 it becomes 60. The boost counter
		// then resets to 0. A free spin is used up whether or not anything was won.
		float won = m_slot.GetSpinResult().CalculateWonResult();
		won = CheckFreeSpins(won);
		if(won > 0) {
			won = CheckBoostCounter(won);
			m_player.update_monets(won);
			m_player.update_total_wins(won);
		}

		// Extra-mark counters tick down once per spin before the new marks in this result are
		// checked, and the level-up check runs after the win is paid.
		CheckExtraMarksExpire();
		CheckExtraMarksFound();
		CheckBigMegaWin(won);
		CheckExperience();

		// Cleared before the auto-spin coroutines and the window callback can call Spin again.
		UISlotController.isPlaying = false;

		if(won == 0) {
			if(auto_spin_mode) {
				// Auto mode schedules the next spin itself only when no windows are queued;
				// otherwise OnCloseWindowList restarts it after they close.
				if(WindowManager.WindowsCountInList == 0) {
					StartCoroutine("wait_for_second", 0.8f);
				}

				SoundManager.PlayFX("cut_4_nojny");
			}
		} 
		else {
			SoundManager.PlayFX("cash");

			if(auto_spin_mode) {
				m_lines_manager.ShowAllLines();
				StartCoroutine("wait_and_hide_win_lines", 0.5f);
				if(WindowManager.WindowsCountInList == 0) {
					StartCoroutine("wait_for_second", 1.0f);
				}
			}
			else {
				m_lines_manager.ShowWonLines();
			}
		}

		if(WindowManager.WindowsCountInList > 0) {
			WindowManager.show_windows_list(OnCloseWindowList);
		}

		if(OnStopEvent != null) {
			OnStopEvent();
		}

		//send wins
		if(OnWinEvent != null) {
			WinInfo info = new WinInfo();
			info.auto_spin_mode = auto_spin_mode;
			info.coins = won;

			OnWinEvent(info);
		}
		
		SoundManager.StopFX("bonus_rotation");
		SpinCounter.AddSpin();
	}

	void OnCloseWindowList() {
		if(UIAutoSpinButton.AutoMode) {
			Spin();
		}
	}

	void CheckExtraMarksExpire() {
		if(m_player.get_extra_bonus_count() > 0) {
			m_player.update_extra_bonus_count(-1);
		}
		if(m_player.get_extra_wild_count() > 0) {
			m_player.update_extra_wild_count(-1);
		}
		if(m_player.get_extra_scatter_count() > 0) {
			m_player.update_extra_scatter_count(-1);
		}
	}

	void CheckExtraMarksFound() {
		Dictionary<EExtraMarkType, int> extraMarks = m_slot.GetSpinResult().CheckExtraMark();

		// Scatter and bonus counts open their windows, mark and wild are ignored here, and any
		// other type is passed on through OnGameMarkFound.
		foreach (var extraMark in extraMarks) {
			switch(extraMark.Key) {
				case EExtraMarkType.mark:
					break;
				case EExtraMarkType.wild:
					break;
				case EExtraMarkType.scatter:
					CheckScatters(extraMark.Value);
					break;
				case EExtraMarkType.bonus:
					CheckBonus(extraMark.Value);
					break;

				default:
					if(OnGameMarkFound != null) {
						OnGameMarkFound(extraMark.Key, extraMark.Value);
					}
					break;
			}
		}
	}

	float CheckFreeSpins(float score) {
		if(m_player.get_free_spins_count() > 0) {
			// A pending free spin triples the win and uses up one free spin, even when the win is
			// 0.
			score *= 3f;
			m_player.set_free_spins_count(m_player.get_free_spins_count() - 1);
		}

		return score;
	}

	float CheckBoostCounter(float score) {
		if(m_player.get_boost_counter() > 0) {
			// The boost counter is a one-use multiplier: a value of 3 triples the win, and the
			// counter then resets to 0.
			score *= m_player.get_boost_counter();
			m_player.set_boost_counter(0);
		}

		return score;
	}

	void CheckScatters(int scatter_count) {
		if(scatter_count >= 3) {
			WindowManager.add_window_to_show_list(EGameWindow.wnd_free_spin_animation, m_slot.GetSpinResult().GetMarksByType(EExtraMarkType.scatter, this));

			if(AnimateScatterEvent != null) {
				AnimateScatterEvent();
			}
		}
	}

	void CheckBonus(int bonus_count) {
		if(bonus_count >= 3) {
			// The random game is queued with the bonus marks; auto mode is switched off only for
			// wnd_bonus_game.
			EGameWindow game = World.GetRandomGame();
			if(game == EGameWindow.wnd_bonus_game) {
				SetAutoSpinMode(false);
			}

			WindowManager.add_window_to_show_list(game, m_slot.GetSpinResult().GetMarksByType(EExtraMarkType.bonus, this));

			if(AnimateBonusEvent != null) {
				AnimateBonusEvent();
			}
		}
	}

	void CheckBigMegaWin(float win_sum) {
		if(win_sum == 0) {
			return;
		}

		// Ratios are taken against the full stake, highest threshold first. With a 20-coin stake
		// and a win of 400, the ratio is 20: a mega win if m_slot.megawin is at most 20, else a
		// big win if bigwin is. Smaller wins at or over feedback play a random clip and show its
		// upper-cased name in feedbackLabel.
		float bet = m_player.get_last_bet() * m_player.get_last_bet_lines();
		if(win_sum / bet >= m_slot.megawin) {
			WindowManager.add_window_to_show_list(EGameWindow.wnd_mega_win);
		}
		else
		if(win_sum / bet >= m_slot.bigwin) {
			WindowManager.add_window_to_show_list(EGameWindow.wnd_big_win);
		}
		else
		if( win_sum / bet >= m_slot.feedback ) {
			string feedbackClipName = feedbackClipNames[Random.Range(0, feedbackClipNames.Length)];

			SoundManager.PlayFX(feedbackClipName);

			feedbackClipName = feedbackClipName.ToUpper();

			feedbackLabel.text = feedbackClipName;
			feedbackLabel.gameObject.SetActive(true);
		}
	}

	void CheckExperience() {
		int cur_level = m_player.get_level();
		// On reaching the level's experience, the bet count and experience reset to zero,
		// ceil_monets is applied to the balance and the level rises. The bet is raised to the new
		// level's minimum if it is below it, and the line count is written back through its
		// setter.
		if(m_player.get_experience() >= GameData.experience_for_levelup(cur_level)) {
			m_player.update_num_bets(-m_player.num_bets()); // reset num bets
			m_player.update_experience(-m_player.get_experience());

			m_player.ceil_monets();

			int new_level = m_player.update_level();

			float need_bet = GameData.min_bet(new_level);
			if(m_player.get_last_bet() < need_bet) {
				m_player.set_last_bet(need_bet);
			}
			m_player.set_last_bet_lines(m_player.get_last_bet_lines());

			WindowManager.add_window_to_show_list(EGameWindow.wnd_level_up);

			// Reaching level 5 also queues wnd_rate_us.
			if (new_level == 5) {
				WindowManager.add_window_to_show_list(EGameWindow.wnd_rate_us);
			}
		}
	}

	IEnumerator wait_and_hide_win_lines(float seconds) {
		yield return new WaitForSeconds(seconds);

		m_lines_manager.ResetAnimation();
	}

	IEnumerator wait_for_second(float seconds) {
		yield return new WaitForSeconds(seconds);

		// The flag is read again after the wait, so switching auto off during the delay ends the
		// chain.
		if(UIAutoSpinButton.AutoMode) {
			Spin();
		}
	   	yield return 0;
	}

	internal void SetAutoSpinMode(bool auto_spin) {
		UIAutoSpinButton.AutoMode = auto_spin;
	}

	internal List<UIBarabanSprite> GetSpritesByType(EExtraMarkType markType) {
		List<UIBarabanSprite> barabanSprites = new List<UIBarabanSprite>();
		for (int i = 0; i < barabans.Length; i++) {
			foreach (UIBarabanSprite barabanSprite in barabans[i].GetSpritesResult()) {
				if (barabanSprite.markInfo.markType == markType) {
					barabanSprites.Add(barabanSprite);
				}
			}
		}
		
		return barabanSprites;
	}

	void OnDestroy() {
		// isPlaying is static, so it is cleared here to let a later controller spin.
		isPlaying = false;
		Player.onFreeSpinCountChanged -= OnFreespinsCountChanged;
		Player.onExtraMarksCountChanged -= OnExtraMarkCountChanged;
		Player.onLinesCountUpdated -= OnLinesCountChanged;

		UIBaraban.OnBarabanStop -= OnBarabanStop;
	}
}
