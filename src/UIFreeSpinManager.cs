/*
 * Slides the free-spin panel over 0.5 seconds, to its shown position while free spins remain and
 * to its hidden position otherwise, and writes the count into its label. Start applies the current
 * count once so the panel matches on load.
 */
using UnityEngine;

public class UIFreeSpinManager : MonoBehaviour {
	public Transform panelFreeSpin;
	public Vector3 show_position;
	public Vector3 hide_position;

	public UILabel labelFreeSpins;

	void Awake() {
		Player.onFreeSpinCountChanged += OnFreeSpinsCountChanged;
	}

	void Start() {
		OnFreeSpinsCountChanged(World.player.get_free_spins_count());
	}

	void OnFreeSpinsCountChanged(int count) {
		Show(count > 0);

		labelFreeSpins.text = "free: " + count.ToString();
	}
	
	void Show(bool show) {
		TweenPosition.Begin(panelFreeSpin.gameObject, 0.5f, show ? show_position : hide_position);
	}

	void OnDestroy() {
		Player.onFreeSpinCountChanged -= OnFreeSpinsCountChanged;
	}
}
