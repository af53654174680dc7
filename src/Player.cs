using UnityEngine;
using System;

/// <summary>
/// The player's profile: coins, gems, level and experience, the chosen bet and lines, free spins,
/// extra marks, boost, the timed bonus and wheel, and running totals. Every change is saved through
/// save() and announced on the static events, which hand over the old and new values (or the new
/// count) as their handlers expect.
/// </summary>
public class Player
{
	//########################################################################
	// PLAYER PREFS KEYS of the ad settings the promo server sends
	//########################################################################
	public const string AD_EVERY_SPIN = "AD_EVERY_SPIN";
	public const string AD_SPIN_FREQ_OTHER = "AD_SPIN_FREQ_OTHER";
	public const string AD_SPIN_FREQ_APPLOV = "AD_SPIN_FREQ_APPLOV";
	public const string AD_SPIN_FREQ_ADMOB = "AD_SPIN_FREQ_ADMOB";

	//########################################################################
	// EVENTS
	//########################################################################
	public static event Action<float, float> onPlayerMoneyChanged;
	public static event Action<float, float> onPlayerExperienceChanged;
	public static event Action<float, float> onPlayerBetChanged;
	public static event Action<int, int> onCrystalsCountChanged;
	public static event Action<int> onLevelUpdated;
	public static event Action<int> onLinesCountUpdated;
	public static event Action<int> onFreeSpinCountChanged;
	public static event Action<EExtraMarkType, int> onExtraMarksCountChanged;
	public static event Action onBoostChanged;
	public static event Action<string> onPurchase;

	//########################################################################
	// PROFILE
	//########################################################################
	protected float m_monets;
	protected int m_crystals;
	protected int m_level;
	protected float m_experience;
	protected float m_last_bet;
	protected int m_last_bet_lines;
	protected int m_free_spins;
	protected int m_extra_wild;
	protected int m_extra_bonus;
	protected int m_extra_scatter;
	protected int m_boost_counter;
	protected int m_wheel_purchase_bonus;
	protected int m_play_times;
	protected int m_num_bets;
	protected float m_total_bets;
	protected float m_total_wins;
	protected DateTime m_next_bonus_time;
	protected DateTime m_next_wheel_time;
	protected DateTime m_first_pay_timer;

	/// <summary>
	/// The profile is ready once constructed; the callback is called at once.
	/// </summary>
	public void init(EventHandler callback)
	{
		if(callback != null) {
			callback(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Called after every change; a subclass keeps the profile.
	/// </summary>
	protected virtual void save()
	{
	}

	//########################################################################
	// COINS
	//########################################################################
	public float get_monets()
	{
		return m_monets;
	}

	public void update_monets(float delta)
	{
		set_monets(m_monets + delta);
	}

	/// <summary>
	/// Rounds fractional coins (left by quarter bets) up to a whole number.
	/// </summary>
	public void ceil_monets()
	{
		set_monets(Mathf.CeilToInt(m_monets));
	}

	void set_monets(float value)
	{
		float old_value = m_monets;
		m_monets = value;
		save();

		if(onPlayerMoneyChanged != null) {
			onPlayerMoneyChanged(old_value, m_monets);
		}
	}

	/// <summary>
	/// Coins of the timed bonus, by level (GameData.museum_bonus).
	/// </summary>
	public float get_bonus_coins()
	{
		return GameData.museum_bonus();
	}

	//########################################################################
	// GEMS
	//########################################################################
	public int get_crystals_count()
	{
		return m_crystals;
	}

	public void update_crystals_count(int delta)
	{
		int old_value = m_crystals;
		m_crystals += delta;
		save();

		if(onCrystalsCountChanged != null) {
			onCrystalsCountChanged(old_value, m_crystals);
		}
	}

	//########################################################################
	// LEVEL AND EXPERIENCE
	//########################################################################
	public int get_level()
	{
		return m_level;
	}

	/// <summary>
	/// Raises the level by one. The caller has checked the experience against
	/// GameData.experience_for_levelup and cleared it first, since experience counts within a level.
	/// </summary>
	public int update_level()
	{
		m_level++;
		save();

		if(onLevelUpdated != null) {
			onLevelUpdated(m_level);
		}
		return m_level;
	}

	public float get_experience()
	{
		return m_experience;
	}

	public void update_experience(float delta)
	{
		float old_value = m_experience;
		m_experience += delta;
		save();

		if(onPlayerExperienceChanged != null) {
			onPlayerExperienceChanged(old_value, m_experience);
		}
	}

	//########################################################################
	// BET AND LINES
	//########################################################################
	public float get_last_bet()
	{
		return m_last_bet;
	}

	public void set_last_bet(float value)
	{
		float old_value = m_last_bet;
		m_last_bet = value;
		save();

		if(onPlayerBetChanged != null) {
			onPlayerBetChanged(old_value, m_last_bet);
		}
	}

	public int get_last_bet_lines()
	{
		return m_last_bet_lines;
	}

	/// <summary>
	/// Announces the lines even when they are unchanged, so a caller can make the views show them.
	/// </summary>
	public void set_last_bet_lines(int value)
	{
		m_last_bet_lines = value;
		save();

		if(onLinesCountUpdated != null) {
			onLinesCountUpdated(m_last_bet_lines);
		}
	}

	//########################################################################
	// FREE SPINS, EXTRA MARKS, BOOST
	//########################################################################
	public int get_free_spins_count()
	{
		return m_free_spins;
	}

	public void set_free_spins_count(int value)
	{
		m_free_spins = value;
		save();

		if(onFreeSpinCountChanged != null) {
			onFreeSpinCountChanged(m_free_spins);
		}
	}

	public int get_extra_wild_count()
	{
		return m_extra_wild;
	}

	public void update_extra_wild_count(int delta)
	{
		m_extra_wild += delta;
		on_extra_changed(EExtraMarkType.wild, m_extra_wild);
	}

	public int get_extra_bonus_count()
	{
		return m_extra_bonus;
	}

	public void update_extra_bonus_count(int delta)
	{
		m_extra_bonus += delta;
		on_extra_changed(EExtraMarkType.bonus, m_extra_bonus);
	}

	public int get_extra_scatter_count()
	{
		return m_extra_scatter;
	}

	public void update_extra_scatter_count(int delta)
	{
		m_extra_scatter += delta;
		on_extra_changed(EExtraMarkType.scatter, m_extra_scatter);
	}

	void on_extra_changed(EExtraMarkType markType, int count)
	{
		save();

		if(onExtraMarksCountChanged != null) {
			onExtraMarksCountChanged(markType, count);
		}
	}

	/// <summary>
	/// Multiplier of the next win; 0 when no boost is bought.
	/// </summary>
	public int get_boost_counter()
	{
		return m_boost_counter;
	}

	public void set_boost_counter(int value)
	{
		m_boost_counter = value;
		save();

		if(onBoostChanged != null) {
			onBoostChanged();
		}
	}

	//########################################################################
	// SHOP
	//########################################################################
	/// <summary>
	/// Extra percent the wheel gave on purchases.
	/// </summary>
	public int get_wheel_purchase_bonus()
	{
		return m_wheel_purchase_bonus;
	}

	public void set_wheel_purchase_bonus(int value)
	{
		m_wheel_purchase_bonus = value;
		save();
	}

	/// <summary>
	/// Credits the pack the sku names: coins and gems with their percent and the wheel bonus, extra
	/// marks by the pack's count.
	/// </summary>
	public void buy(string sku)
	{
		Price price = GameConfData.Instance.m_priceManager.price[sku];

		switch(price.type) {
			case Price.EPriceType.coins :
				update_monets(price.GetTotal(true));
				break;
			case Price.EPriceType.gems :
				update_crystals_count(price.GetTotal(true));
				break;
			case Price.EPriceType.wild :
				update_extra_wild_count(price.count);
				break;
			case Price.EPriceType.bonus :
				update_extra_bonus_count(price.count);
				break;
			case Price.EPriceType.scatter :
				update_extra_scatter_count(price.count);
				break;
		}

		if(onPurchase != null) {
			onPurchase(sku);
		}
	}

	//########################################################################
	// TIMERS
	//########################################################################
	public DateTime get_next_bonus_time()
	{
		return m_next_bonus_time;
	}

	public void reset_next_bonus_time()
	{
		m_next_bonus_time = DateTime.Now.AddHours(GameData.BONUS_HOURS);
		save();
		TimerManager.TimerStart(ETimer.bonus);
	}

	public DateTime get_next_wheel_time()
	{
		return m_next_wheel_time;
	}

	public void reset_next_wheel_time()
	{
		m_next_wheel_time = DateTime.Now.AddHours(GameData.WHEEL_HOURS);
		save();
		TimerManager.TimerStart(ETimer.wheel_of_fortune);
	}

	/// <summary>
	/// End of the first-purchase offer.
	/// </summary>
	public DateTime get_first_pay_timer()
	{
		return m_first_pay_timer;
	}

	//########################################################################
	// COUNTERS
	//########################################################################
	public int play_times()
	{
		return m_play_times;
	}

	public void update_play_times()
	{
		m_play_times++;
		save();
	}

	public int num_bets()
	{
		return m_num_bets;
	}

	public void update_num_bets(int delta)
	{
		m_num_bets += delta;
		save();
	}

	public void update_total_bets(float delta)
	{
		m_total_bets += delta;
		save();
	}

	public void update_total_wins(float delta)
	{
		m_total_wins += delta;
		save();
	}
}
