/*
 * Holds only inspector-set data: a mark type, a target sprite and its parent; no logic runs.
 */
using UnityEngine;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class ExtraMarkAnimationPosition : MonoBehaviour
{
  public EExtraMarkType mark_type; 

  public UISprite target_sprite;

  public Transform parent_sprite;

  void Awake()
  {

  }

}
