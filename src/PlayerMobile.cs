/*
 * Keeps a Player profile in PlayerPrefs. The constructor loads the saved values when a positive
 * "level" is stored; otherwise it fills in a new profile and saves it at once. The save override
 * writes all nineteen values, the three times as round-trip text, and flushes them on every call,
 * so the key names in load and save must stay the same. Loading and creating set the fields
 * directly, so none of Player's change events fire.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// The profile kept on the device in PlayerPrefs, one plain key per value, written out on every
/// change. A device without a profile starts at level 1 with starting coins and gems, the bonus and
/// the wheel ready, and the first-purchase offer running.
/// </summary>
public class PlayerMobile : Player
{
	const float START_MONETS = 5000f;
	const int START_CRYSTALS = 50;

	public PlayerMobile()
	{
		// Level 0, the default for a missing key, means there is no profile; create saves level 1,
		// so a saved profile always passes this test.
		if(PlayerPrefs.GetInt("level", 0) > 0) {
			load();
		}
		else {
			create();
		}
	}

	void create()
	{
		m_level = 1;
		m_monets = START_MONETS;
		m_crystals = START_CRYSTALS;
		m_last_bet = GameData.min_bet(m_level);
		m_last_bet_lines = GameData.max_lines(m_level);
		// Both are set to now, so the bonus and the wheel are available at once.
		m_next_bonus_time = DateTime.Now;
		m_next_wheel_time = DateTime.Now;
		m_first_pay_timer = DateTime.Now.AddMinutes(GameData.FIRST_PAY_TIMER_MINUTES);
		// Saves straight away, so the next start takes the load path.
		save();
	}

	void load()
	{
		// Each default is used only when its key is missing.
		m_monets = PlayerPrefs.GetFloat("coins", 0f);
		m_crystals = PlayerPrefs.GetInt("gems", 0);
		m_level = PlayerPrefs.GetInt("level", 1);
		m_experience = PlayerPrefs.GetFloat("experience", 0f);
		m_last_bet = PlayerPrefs.GetFloat("bet", 0f);
		m_last_bet_lines = PlayerPrefs.GetInt("lines", 0);
		m_free_spins = PlayerPrefs.GetInt("free_spins", 0);
		m_extra_wild = PlayerPrefs.GetInt("extra_wild", 0);
		m_extra_bonus = PlayerPrefs.GetInt("extra_bonus", 0);
		m_extra_scatter = PlayerPrefs.GetInt("extra_scatter", 0);
		m_boost_counter = PlayerPrefs.GetInt("boost", 0);
		m_wheel_purchase_bonus = PlayerPrefs.GetInt("wheel_purchase_bonus", 0);
		m_play_times = PlayerPrefs.GetInt("play_times", 0);
		m_num_bets = PlayerPrefs.GetInt("num_bets", 0);
		m_total_bets = PlayerPrefs.GetFloat("total_bets", 0f);
		m_total_wins = PlayerPrefs.GetFloat("total_wins", 0f);
		m_next_bonus_time = get_time("next_bonus_time");
		m_next_wheel_time = get_time("next_wheel_time");
		m_first_pay_timer = get_time("first_pay_time");
	}

	/// <summary>
	/// Each Player setter calls this, and it rewrites every key, not just the changed one.
	/// </summary>
	protected override void save()
	{
		PlayerPrefs.SetFloat("coins", m_monets);
		PlayerPrefs.SetInt("gems", m_crystals);
		PlayerPrefs.SetInt("level", m_level);
		PlayerPrefs.SetFloat("experience", m_experience);
		PlayerPrefs.SetFloat("bet", m_last_bet);
		PlayerPrefs.SetInt("lines", m_last_bet_lines);
		PlayerPrefs.SetInt("free_spins", m_free_spins);
		PlayerPrefs.SetInt("extra_wild", m_extra_wild);
		PlayerPrefs.SetInt("extra_bonus", m_extra_bonus);
		PlayerPrefs.SetInt("extra_scatter", m_extra_scatter);
		PlayerPrefs.SetInt("boost", m_boost_counter);
		PlayerPrefs.SetInt("wheel_purchase_bonus", m_wheel_purchase_bonus);
		PlayerPrefs.SetInt("play_times", m_play_times);
		PlayerPrefs.SetInt("num_bets", m_num_bets);
		PlayerPrefs.SetFloat("total_bets", m_total_bets);
		PlayerPrefs.SetFloat("total_wins", m_total_wins);
		set_time("next_bonus_time", m_next_bonus_time);
		set_time("next_wheel_time", m_next_wheel_time);
		set_time("first_pay_time", m_first_pay_timer);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Times are kept as round-trip text in local time, e.g. "2024-05-01T18:30:00.0000000+02:00".
	/// </summary>
	static DateTime get_time(string key)
	{
		return DateTime.Parse(PlayerPrefs.GetString(key, string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}

	static void set_time(string key, DateTime value)
	{
		// The "o" format keeps the full ticks and the offset, which get_time reads back with
		// RoundtripKind.
		PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
	}
}
