/*
 * Shows the per-line bet and the total stake (bet times line count) from World.player in two
 * labels. The labels are refreshed at start, on Player's level and line-count events, and after
 * either bet button changes the stored bet. The handlers attached in Start are detached in
 * OnDestroy, so a destroyed object is not called back.
 */
using UnityEngine;

public class BetCountManager : MonoBehaviour {

	public UILabel labelBet;
	public UILabel labelBetTotal;

	void Start() {
		SetBetContent();

		Player.onLevelUpdated += OnLevelUp;
		Player.onLinesCountUpdated += OnLinesCountChanged;
	}

	void OnLevelUp(int level) {
		// A level-up raises both the bet and the line count to the new level's maximums before the
		// labels are redrawn.
		World.player.set_last_bet(GameData.max_bet(level));
		World.player.set_last_bet_lines(GameData.max_lines(level));
		SetBetContent();
	}

	void OnLinesCountChanged(int count) {
		SetBetContent();
	}


	void SetBetContent() {
		float betCount = World.player.get_last_bet();
		float linesCount = World.player.get_last_bet_lines();
		float total = betCount * linesCount;

		// The "0.##" format drops trailing zeros: 2.5 shows "2.5", 3 shows "3" and 1.257 shows
		// "1.26".
		if(labelBet != null) labelBet.text = string.Format("{0:0.##}", betCount);
		if(labelBetTotal != null) labelBetTotal.text = string.Format("{0:0.##}", total);
	}

	void on_button_bet() {
		float bet = GameData.next_bet(World.player.get_last_bet(), World.player.get_level());
		World.player.set_last_bet(bet);

		SetBetContent();	
	}
	
	void on_button_bet_max() {
		float bet = GameData.max_bet(World.player.get_level());
		World.player.set_last_bet(bet);
		SetBetContent();
	}

	void OnDestroy() {
		Player.onLevelUpdated -= OnLevelUp;
		Player.onLinesCountUpdated -= OnLinesCountChanged;
	}
}
