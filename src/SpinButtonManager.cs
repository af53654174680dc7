/*
 * Turns presses on the spin button into spins: a short tap spins once on release, while holding
 * longer than pressedTime turns auto-spin on and spins at once. While auto mode is on, the spin
 * label moves down and the auto label shows. The spin label also shows the remaining free spins.
 * isAuto is static, so all instances share it, and it follows the auto-spin event.
 */
using UnityEngine;

public class SpinButtonManager : MonoBehaviour {
	public UILabel labelAuto;
	public UILabel labelSpin;

	bool isPressed = false;
	float pressBegin;
	public float pressedTime;

	public static bool isAuto = false;

	void Awake() {
		UIAutoSpinButton.OnAutoSpinModeEvent += OnAutoSpinModeChanged;

		Player.onFreeSpinCountChanged += OnFreeSpin;
	}

	void OnAutoSpinModeChanged(bool _autoSpin) {
		if(_autoSpin) {
			SetAutoMode();
		} else {
			ResetAutoSpinMode();
		}
	}

	/// <summary>
	/// Pressing while auto-spin is on only switches auto off; releasing a press that is still held
	/// requests a spin.
	/// </summary>
	void OnPress(bool pressed) {
		if(pressed) {
			pressBegin = Time.time;
			
			if(isAuto) {
				UISlotController.instance.SetAutoSpinMode(false);
				isPressed = false;
				return;
			}
		}
		else {
			pressBegin = 0;
			if(isPressed) {
				SendSpin();
			}
		}
		
		isPressed = pressed;
	}

	void Update() {
		// pressBegin is zero when no press is running, so idle frames skip the timer check.
		// Clearing isPressed after the long-press spin keeps the later release from spinning a
		// second time.
		if(pressBegin != 0 && isPressed) {
			if(Time.time - pressBegin > pressedTime) {
				if(isPressed) {
					UISlotController.instance.SetAutoSpinMode(true);
					SendSpin();
					isPressed = false;
					pressBegin = 0;
				}
			}
		}
	}

	void SendSpin() {
		UISlotController.instance.Spin();
	}

	void ResetAutoSpinMode() {
		if(!isAuto) {
			return;
		}

		isAuto = false; 

		labelAuto.alpha = 0.0f;
		Vector3 position = labelSpin.transform.localPosition;
		position.y = 0;
		labelSpin.transform.localPosition = position;

		isPressed = false;
	}

	void SetAutoMode() {
		if(isAuto) {
			return;
		}
		
		isAuto = true; 
		
		Vector3 position = labelSpin.transform.localPosition;
		position.y = -14.0f;
		labelSpin.transform.localPosition = position;
		labelAuto.alpha = 1.0f;
	}
	
	void OnSpinEvent() {

	}
	
	void OnStopEvent() {
	}

	void OnFreeSpin(int free_count) {
		labelSpin.text = free_count > 0 ? "free:" + free_count.ToString() : "SPIN";
	}

	void OnDestroy() {
		UIAutoSpinButton.OnAutoSpinModeEvent -= OnAutoSpinModeChanged;
		Player.onFreeSpinCountChanged -= OnFreeSpin;
	}
}
