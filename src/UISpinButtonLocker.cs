/*
 * Greys out and disables a button while a spin runs, and optionally while free spins remain or
 * auto-spin is on. OnSpinEvent locks it, and OnStopEvent and OnSpinCancelEvent unlock it. An
 * unlock is refused while an enabled free-spin or auto-spin hold is set.
 */
using UnityEngine;

public class UISpinButtonLocker : MonoBehaviour {
	
	public bool includeLabels;
	public BoxCollider _collider;
	
	public bool lock_on_free_spins;
	public bool lock_on_auto_spins;

	bool is_locked = false;
	bool is_locked_free_spins = false;
	bool is_locked_auto_spins = false;

	UIWidget[] widgets = new UIWidget[0];

	
	void Awake() {
		Player.onFreeSpinCountChanged += OnFreeSpin;
		UISlotController.OnSpinEvent += Lock;
		UISlotController.OnStopEvent += Unlock;
		UISlotController.OnSpinCancelEvent += Unlock;
		
		UIAutoSpinButton.OnAutoSpinModeEvent += OnAutoSpin;
		
		if(_collider == null) {
			_collider = gameObject.GetComponent<BoxCollider>();
		}
		
		widgets = gameObject.GetComponentsInChildren<UIWidget>();
	}
	
	void OnFreeSpin(int count) {
		bool locked = count > 0;
		if(!lock_on_free_spins) return;

		is_locked_free_spins = locked;
		LockWidgets(locked);
	}
	
	void OnAutoSpin(bool autoSpin) {
		if(lock_on_auto_spins) {
			is_locked_auto_spins = autoSpin;
			// Switched off between spins, no stop event comes to unlock.
			if(!autoSpin && !UISlotController.isPlaying) {
				Unlock();
			}
		}
	}
	
	void Lock() {
		LockWidgets(true);
	}
	
	void Unlock() {
		LockWidgets(false);
	}
	
	void LockWidgets(bool _lock) {
		if(lock_on_auto_spins && is_locked_auto_spins && !_lock) {
			return;
		}

		if(lock_on_free_spins && !_lock && is_locked_free_spins) {
			return;
		}

		// Repeat requests change nothing: locking an already locked button or unlocking an
		// unlocked one returns here.
		if(_lock && is_locked || !_lock && !is_locked) {
			return;
		}

		is_locked = _lock;

		if(_collider != null) {
			_collider.enabled = !_lock;
		}
		
		for(int i = 0; i < widgets.Length; i++) {
			if(!includeLabels && widgets[i] is UILabel) {
				continue;
			}
			
			// Only widgets that are currently white or grey are recoloured, so widgets with their
			// own colours keep them; labels are skipped unless includeLabels is set.
			if(widgets[i].color.Equals(Color.white) || widgets[i].color.Equals(Color.gray)) {
				widgets[i].color = _lock ? Color.gray : Color.white;
			}
		}
	}
	
	void OnDestroy() {
		Player.onFreeSpinCountChanged -= OnFreeSpin;
		UISlotController.OnSpinEvent -= Lock;
		UISlotController.OnStopEvent -= Unlock;
		UISlotController.OnSpinCancelEvent -= Unlock;
		UIAutoSpinButton.OnAutoSpinModeEvent -= OnAutoSpin;
	}
}
