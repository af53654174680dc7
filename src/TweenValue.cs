/*
 * Each tween update blends the float linearly from `from` to `to` and sends the result to one
 * place, chosen by uiType: a label's text formatted with `format`, a slider's sliderValue, or
 * otherwise the ActionValue callback plus a message to target. The static Begin helpers get the
 * component through UITweener.Begin and fill in its fields so the next update already uses them.
 */
using UnityEngine;

/// <summary>
/// Tween the value of any floating point numeral.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Value (float)")]
public class TweenValue : UITweener
{
	public UIType uiType;
	public float from;
	float _value;
	public Transform target;
	        public string format = string.Empty;
	        public float to = 1f;
	        public string customFunction = string.Empty;
	/// <summary>
	/// Value being tweened.
	/// </summary>

	public float Value { get { return _value; } set { _value = value; } }

	/// <summary>
	/// Restart the tween from the beginning.
	/// </summary>

	public void Restart ()
	{
		enabled = true;
		ResetToBeginning();
		// The value is reset right away, so Value returns the start value before the next update
		// runs.
		_value = from;
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isUpdate)
	{
		// Factor 0 gives from and 1 gives to; with from 10, to 20 and factor 0.25 this is 7.5 + 5
		// = 12.5.
		_value = from * (1f - factor) + to * factor;
		switch (uiType) {
				case UIType.label:
						// The format is a composite format string, so it needs a placeholder such
						// as {0} for the value to appear.
						if (target != null)
								target.GetComponent <UILabel> ().text = string.Format (format, _value);
						break;
				case UIType.slider:
						if (target != null)
								target.GetComponent <UISlider> ().sliderValue = _value;
						break;
				default:
						if (ActionValue != null) {
								ActionValue (_value);
						}
						if (target != null) {
								// Without SendMessageOptions, Unity logs an error if no component
								// on target has a method with this name.
								target.SendMessage (string.IsNullOrEmpty (customFunction) ? "SetValue" : customFunction, _value);
						}
						break;
		}
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenValue Begin (GameObject go, float duration, float targetValue)
	{
		TweenValue comp = UITweener.Begin<TweenValue> (go, duration);
		comp.eventReceiver = go;
		comp.customFunction = string.Empty;
		// The tween starts from the current value, so calling Begin during a running tween
		// continues from where it is now.
		comp.from = comp._value;
		comp.to = targetValue;
		return comp;
	}
	        static public TweenValue BeginUILabel (GameObject go, Transform target, float duration, float fromValue, float targetValue, string format = "{0}")
	        {
		                TweenValue comp = UITweener.Begin<TweenValue> (go, duration);
		                comp.eventReceiver = go;
		                comp.target = target;
		                comp.customFunction = string.Empty;
		                comp.uiType = UIType.label;
		                comp.from = fromValue;
		                comp.to = targetValue;
		                comp.format = format;
		                return comp;
		}
		        static public TweenValue BeginUISlider (GameObject go, Transform target, float duration, float fromValue, float targetValue)
		        {
			                TweenValue comp = UITweener.Begin<TweenValue> (go, duration);
			                comp.eventReceiver = go;
			                comp.target = target;
			                comp.customFunction = string.Empty;
			                comp.uiType = UIType.slider;
			                comp.from = fromValue;
			                comp.to = targetValue;
			                return comp;
			}
}
