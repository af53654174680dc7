/*
 * Floors the blended value to an integer and sends functionName to target only when that integer
 * changes. It then sends functionNameFinish once, when the value equals to. Begin resets the
 * finish flag and sets prevValue so that the first update always sends a message.
 */
using UnityEngine;

/// <summary>
/// Tween the value of any integer numeral.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Value (int)")]
public class TweenValueInt : UITweener
{
    public int from;
    public int _value;
    private int prevValue = 0;
    public Transform target;
		private bool callFinish =false;
        public int to = 1;
        public string functionName = "SetValue";
        public string functionNameFinish = "OnValueFinish";
		
        /// <summary>
        /// Value being tweened.
        /// </summary>

        public int Value { get { return _value; } set { _value = value; } }
       
        /// <summary>
        /// Tween the value.
        /// </summary>

        protected override void OnUpdate(float factor, bool isUpdate)
        {            
            // With from 0, to 3 and factor 0.5 this gives floor(1.5) = 1; counting up, it reaches
            // to only at factor 1.
            _value = Mathf.FloorToInt( from * (1f - factor) + to * factor);
            if (target != null && prevValue != _value)
            {
                    target.SendMessage(functionName, _value,SendMessageOptions.DontRequireReceiver);
            }
            prevValue = _value;
            // In Loop style, reaching to resets the value to from and skips the finish message.
            if (style == Style.Loop && _value >= to)
            {
                _value = from;
            }
			else if(!callFinish && _value == to)
			{
				if (target != null)
				{
					target.SendMessage(functionNameFinish, _value,SendMessageOptions.DontRequireReceiver);
				}
				// The flag keeps the finish message to a single call until Begin clears it.
				callFinish =true;
			}
		}
		
        /// <summary>
        /// Start the tweening operation.
        /// </summary>

        static public TweenValueInt Begin(GameObject go, float duration, int fromValue, int targetValue)
        {    
            TweenValueInt comp = UITweener.Begin<TweenValueInt>(go, duration);
            comp.eventReceiver = go;
            comp.from = fromValue;
            comp.to = targetValue;		
            comp.callFinish = false;
            // One below from, so it differs from the first value, which is from at factor 0.
            comp.prevValue = comp.from - 1;
			return comp;
		}
}
