/*
 * Counts frames, and once updateInterval seconds of real time have passed, writes frames divided
 * by elapsed time to the label with two decimals.
 */
using System.Reflection;

using UnityEngine;

[Obfuscation(Exclude = true)]
public class FPSCounter : MonoBehaviour
{
  public UILabel label;
  private double lastInterval;
  private int frames;
  private float fps;
  public float updateInterval = 0.5f;

  void Start()
  {
    lastInterval = Time.realtimeSinceStartup;
    frames = 0;
  }

  void Update()
  {
    frames++;
    float timeNow = Time.realtimeSinceStartup;
    if (timeNow > lastInterval + updateInterval)
    {
      // Real time is used, so timeScale does not affect the result: 30 frames in 0.5 s shows
      // "60.00".
      fps = frames / (timeNow - (float)lastInterval);
      frames = 0;
      lastInterval = timeNow;
      label.text = fps.ToString("f2");
    }
  }
}
