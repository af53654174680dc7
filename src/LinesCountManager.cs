/*
 * Shows the player's active line count against the level maximum, as in "5/9". Two buttons change
 * the count: one steps it up by one and the other jumps to the maximum.
 */
using UnityEngine;

public class LinesCountManager : MonoBehaviour {

	public UILabel labelLinesCount;

	void Start() {
		SetLinesCountContent();

		Player.onLevelUpdated += OnLevelUp;
	}

	void OnLevelUp(int level) {
		SetLinesCountContent();
	}

	void SetLinesCountContent()	{
		int linesCount = World.player.get_last_bet_lines();
		int maxLinesLevelUp = GameData.max_lines(World.player.get_level());
		
		if(labelLinesCount != null) labelLinesCount.text = linesCount.ToString() + "/" + maxLinesLevelUp.ToString();
	}

	void on_button_lines() {
		int linesN = World.player.get_last_bet_lines();

		linesN++;
		// Past the maximum the count wraps to 1: with a maximum of 9, pressing at 9 gives 1.
		if(linesN > GameData.max_lines(World.player.get_level())) {
			linesN = 1;
		}

		World.player.set_last_bet_lines(linesN);

		SetLinesCountContent();
	}

	void on_button_lines_max() {
		int linesN = GameData.max_lines(World.player.get_level());

		World.player.set_last_bet_lines(linesN);

		SetLinesCountContent();
	}

	void OnDestroy() {
		Player.onLevelUpdated -= OnLevelUp;
	}	
}
