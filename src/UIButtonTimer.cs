/*
 * Counts down from timer seconds, shows the whole seconds left, and once under one second sends
 * OnClick to its own GameObject, only once.
 */
using UnityEngine;

public class UIButtonTimer : MonoBehaviour
{
  public int timer = 5;
  public UILabel timerLabel;
  float m_timer  = 5f;
  bool timer_enable = true;

  void Start()
  {
    m_timer = timer;
  }

  /// <summary>
  /// For example, with timer 5 the label reads 4, 3, 2, 1 as time passes, and OnClick fires once
  /// the count drops below one.
  /// </summary>
  void Update()
  {
    if(!timer_enable)
      return;
    m_timer-= Time.deltaTime;

    if(timerLabel!=null)
      timerLabel.text = ((int)m_timer).ToString();

    if(m_timer<1f)
    {      
      this.gameObject.SendMessage("OnClick");
      timer_enable = false;      
    }    
  }

}
