/*
 * Holds the auto-spin flag and its button: a click flips AutoMode and requests a spin. Every
 * AutoMode change updates the lamp sprite of the live instance and raises OnAutoSpinModeEvent for
 * other listeners. While auto mode is on, a looping value tween blinks the lamp between its on and
 * dark sprites. While it is off, the button is greyed and its collider is disabled during each
 * spin.
 */
using UnityEngine;

public class UIAutoSpinButton : MonoBehaviour {
	public delegate void EventBool(bool _auto);
	public static event EventBool OnAutoSpinModeEvent;

	public UISprite spriteMode;
	public BoxCollider _collider;
	
	string spriteNameOn = "ico_lamp_green";
	string spriteNameDark = "ico_lamp_dark";
	string spriteNameOff = "ico_lamp_red";

	/// <summary>
	/// Set this property rather than m_autoMode so that the sprite and the listeners are updated.
	/// </summary>
	public static bool AutoMode {
		get {
			return m_autoMode;
		}
		set {
			m_autoMode = value;

			if(instance != null) {
				instance.SetSpriteMode();
			}

			if(OnAutoSpinModeEvent != null) {
				OnAutoSpinModeEvent(value);
			}
		}
	}

	TweenValueInt tweener;
	public static bool m_autoMode = false;
	
	static UIAutoSpinButton instance = null;

	private UIWidget[] widgets = new UIWidget[0];
	
	void Awake() {
		widgets = gameObject.GetComponentsInChildren<UIWidget>();
		instance = this;

		UISlotController.OnSpinEvent += OnSpinEvent;
		UISlotController.OnStopEvent += OnStopEvent;
	}
	
	void OnSpinEvent() {
		if(!m_autoMode) {
			LockWidgets(true);
		}
	}
	
	void OnStopEvent() {
		if(!m_autoMode) {
			LockWidgets(false);
		}
	}

	void Start() {
		SetSpriteMode();
	}

	void SetSpriteMode() {
		if(m_autoMode) {
			if(tweener == null) {
				// Sends values from 0 to 2 over 0.5 seconds to OnMustChangeTexture. Only a value
				// of 1 shows the on sprite, and prev_value skips repeats of the same value.
				tweener = TweenValueInt.Begin(gameObject, 0.5f, 0, 2);
			}

			tweener.style = UITweener.Style.Loop;
			tweener.target = transform;
			tweener.functionName = "OnMustChangeTexture";
		} else {
			Destroy(tweener);
		}
		
		spriteMode.spriteName = m_autoMode ? this.spriteNameOn : this.spriteNameOff; 
	}

	int prev_value = 0;
	void OnMustChangeTexture(int value) {
		if(prev_value != value && m_autoMode) {
			spriteMode.spriteName = value == 1 ? this.spriteNameOn : this.spriteNameDark;
		}

		prev_value = value;
	}

	void OnClick() {
		AutoMode = !AutoMode;
		UISlotController.instance.Spin();
	}
	
	void LockWidgets(bool _lock) {
		if(_collider != null) {
			_collider.enabled = !_lock;
		}
		
		for(int i = 0; i < widgets.Length; i++) {
			widgets[i].color = _lock ? Color.gray : Color.white;
		}
	}
	
	void OnDestroy() {
		UISlotController.OnSpinEvent -= OnSpinEvent;
		UISlotController.OnStopEvent -= OnStopEvent;
	}
}
