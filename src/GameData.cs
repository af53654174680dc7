/*
 * Formulas for the level-driven betting economy: line and bet limits per level, experience and
 * rewards, stepping through bet sizes, and the museum bonus. They are computed from two small
 * lookup tables.
 */
using UnityEngine;

public class GameData
{
    public const int BONUS_HOURS = 3;
    public const int WHEEL_HOURS = 24;
    /// <summary>
    /// 2160 minutes is 36 hours.
    /// </summary>
    public const int FIRST_PAY_TIMER_MINUTES = 2160;

    /// <summary>
    /// Multipliers of min_bet. next_bet moves to the next entry and wraps after the last, so index
    /// 0 is never returned.
    /// </summary>
    static int[] m_bet_steps = new int[] {
		0,
		1,
		2,
		4,
		8,
		16,
		20
    };

	static int[] m_max_lines = new int[] {
		0,
		9,
		12,
		15,
		18
	};

	/// <summary>
	/// Ascending values, ending in three equal entries of 2000000000, which still fit in an int.
	/// </summary>
	public static int[] ach_levels = new int[]
	{
		6000,
		10000,
		16000,
		25000,
		47000,
		64000,
		88000,
		100000,
		150000,
		200000,
		250000,
		300000,
		500000,
		700000,
		900000,
		1000000,
		1250000,
		1500000,
		1750000,
		2000000,
		2250000,
		2500000,
		2750000,
		3000000,
		3250000,
		3500000,
		3750000,
		4000000,
		4250000,
		4500000,
		4750000,
		5000000,
		5250000,
		5500000,
		5750000,
		6000000,
		6250000,
		6500000,
		6750000,
		7000000,
		7250000,
		7500000,
		7750000,
		8000000,
		8250000,
		8500000,
		8750000,
		9000000,
		9250000,
		9500000,
		9750000,
		10000000,
		11250000,
		11500000,
		11750000,
		12000000,
		12250000,
		12500000,
		12750000,
		13000000,
		2000000000,
		2000000000,
		2000000000
	};

	/// <summary>
	/// Levels 0 to 4 read the table, so level 3 gives 15; higher levels get 20. A negative level
	/// indexes out of range.
	/// </summary>
	public static int max_lines( int level) {
		int lines_count = 20; 
		
		if( level < 5 ) {
			lines_count = m_max_lines[level];
		}
		
		return lines_count;
	}

	public static float max_bet( int level ) {
		return 5 * level * 1.0f;
	}

	public static float levelup_bonus( int level )
	{
		// At level 3, 15 lines times a max bet of 15 gives 225.
		float award = max_lines( level ) * max_bet( level );
		return award;
	}

	public static float min_bet( int level ) {
		return level / 4.0f;
	}

	public static float reward_for_levelup( int level ) {
		return 250 * level;
	}

	public static float experience_for_levelup( int level ) {
		return 10 * level * max_bet( level ) * max_lines( level );
	}

	public static float experience_on_level( int level ) {
		float exp = 0.0f;
		for( int i = 1; i < level; ++i ) 
		{
			// Sums experience_for_levelup for every level below this one. For level 3 that is 450
			// + 2400 = 2850.
			exp += 10 * i * max_bet( i ) * max_lines( i );
		}
		
		return exp;
	}

	public static int num_of_bets_for_levelup( int level ) {
		// For level 1 and up, the division cancels to 10 * level; level 2 gives 20.
		return Mathf.RoundToInt( experience_for_levelup( level ) / ( max_bet( level ) * max_lines( level ) ) );
	}

	public static float bet_by_num_and_levelup( int num, int level ) {
		if( num > 6 ) 
		{
			num = 6;
		}
		// num 3 gives 3 * 4 = 12, and any num above 6 counts as 6, giving 120. level does not
		// enter the result.
		return num * m_bet_steps[ num ] * 1.0f;
	}

	public static float next_bet( float bet, int level ) 
	{
		// At level 4 (min 1, max 20), bet 4 is step 4 at index 3, so the result is 8. Bet 20 sits
		// at index 6 and wraps to 1, and bet 3 is not a step, so it returns 20.
		int bet_step = Mathf.RoundToInt( bet / min_bet( level ) );
		int current_step = System.Array.IndexOf( m_bet_steps, bet_step );
		// The wrap test comes before the not-found test. So a bet at or above max_bet that is not
		// a table step wraps to min_bet instead of returning max_bet.
		if( current_step == 6 || bet >= max_bet( level ) ) 
		{
			current_step = 0;
		}
		if( current_step == -1 ) 
		{
			return max_bet( level );
		}
		
		return min_bet( level ) * m_bet_steps[ current_step + 1 ] * 1.0f;
	}

    public static int museum_bonus()
    {
        int reward = 500;
        int player_level = World.player.get_level();

        // Each later check overwrites the earlier one, so the highest threshold reached wins;
        // level 12 gives 2000.
        if (player_level >= 5) { reward = 1000; }
        if (player_level >= 10) { reward = 2000; }
        if (player_level >= 15) { reward = 3000; }
        if (player_level >= 20) { reward = 5000; }

        return reward;
    }
}
