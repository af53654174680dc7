/*
 * Builds suspense for the chosen mark type. When a spin starts, it counts those marks in the
 * result of every baraban, and with two or more it calls PrologRotation(2.2f) on the later
 * barabans. It plays a sound when the baraban before them stops and animates the marks as each
 * baraban holding them stops. With more than two marks, all of them are animated again once every
 * baraban has stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIExtraAnimation : MonoBehaviour {
	
	public UISlotController slotController;
	public EExtraMarkType mark_for_action = EExtraMarkType.bonus;

	bool canAnimate = false;
	int marksCount = 0;
	int minBarabanId = 0;
	List<int> marksOnBarabans = new List<int>();

	void Start() {
		UIBaraban.OnBarabanStop += OnBarabanStop;
		UISlotController.OnSpinEvent += OnSpinEvent;
		UISlotController.OnStopEvent += OnStopEvent;
	}

	void OnSpinEvent() {
		canAnimate = false;
		marksCount = 0;
		marksOnBarabans = new List<int>();

		for(int i = 0; i < slotController.barabans.Length; i++) {
			UIBaraban	baraban = slotController.barabans[i];
			List<MarkInfo> bar_marks = baraban.GetMarksResult();
			bar_marks.ForEach(delegate(MarkInfo mark) {
				if(mark.markType == mark_for_action) {
					marksCount++;
					marksOnBarabans.Add(i);
				}
			});
		}

		canAnimate = marksCount >= 2;

		if(canAnimate) {
			marksOnBarabans.Sort();

			// With five barabans and mark ids [1, 3], the start is 3, then 4 because there are
			// only two marks. With [0, 2, 3, 4], the third id, 3, is used unchanged. If the chosen
			// id is the last baraban, nothing is prolonged or animated.
			minBarabanId = marksOnBarabans[marksOnBarabans.Count - 1];	// default as marks = 2
			if(marksOnBarabans.Count >= 3) {
				minBarabanId = marksOnBarabans[2];
			}

			if(minBarabanId == slotController.barabans.Length - 1) {	// means last baraban don't stop
				canAnimate = false;
				
				return;
			}

			minBarabanId += marksCount == 2 ? 1 : 0;		// means 2 marks

			for(int i = 0; i < slotController.barabans.Length; i++) {
				if(i >= minBarabanId) {
					slotController.barabans[i].PrologRotation(2.2f);
				}
			}
		}
	}

	void OnBarabanStop(UIBaraban baraban) {
		if(canAnimate) {
			if(baraban.id == minBarabanId - 1) {
				SoundManager.PlayFX("bonus_rotation", true, 1f, 0.6f);
			}
		}

		if(canAnimate && marksOnBarabans.Contains(baraban.id)) {
			foreach(var b_sprite in baraban.GetSpritesResult()) {
				if(b_sprite.markInfo.markType == mark_for_action) {
					b_sprite.AnimateExtra();
				}
			}
		}
	}

	void OnStopEvent() {
		//play to end
		if(marksCount > 2) {
			for(int i = 0; i < slotController.barabans.Length; i++) {
				foreach(var b_sprite in slotController.barabans[i].GetSpritesResult()) {
					if(b_sprite.markInfo.markType == mark_for_action) {
						b_sprite.AnimateExtra();
					}
				}
			}
		}

	}



	void OnDestroy() {
		UIBaraban.OnBarabanStop -= OnBarabanStop;
		UISlotController.OnSpinEvent -= OnSpinEvent;
		UISlotController.OnStopEvent -= OnStopEvent;
	}

}
