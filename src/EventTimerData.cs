/*
 * Event arguments carrying a time, which defaults to when the object was created.
 */
using UnityEngine;
using System;

public class EventTimerData : EventArgs
{
  public DateTime m_Time = DateTime.Now;
}
