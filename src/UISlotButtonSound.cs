/*
 * Plays the sound named by audio_clip_name through SoundManager when the NGUI event chosen by
 * trigger arrives. OnHover covers pointer over and out, OnPress covers press and release, and
 * OnClick covers clicks. Each handler does nothing while the component is disabled.
 */
using System.Reflection;

using UnityEngine;


[Obfuscation(Exclude = true)][AddComponentMenu("Game/UI/Slot Button Sound"), ExecuteInEditMode]
public class UISlotButtonSound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,        
        OnMouseOver,        
        OnMouseOut,       
        OnPress,        
        OnRelease       
    }
    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    [SerializeField] string audio_clip_name = string.Empty;

    [Obfuscation(Exclude = true)]
    void OnHover(bool isOver)
    {
        // SendMessage still reaches disabled components, so enabled is checked by hand.
        if (enabled)
        {
            // Plays on entry for OnMouseOver and on exit for OnMouseOut.
            if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
            {
              if(audio_clip_name!=null)              
                SoundManager.PlayFX(audio_clip_name);                           
            }
        }
    }

    [Obfuscation(Exclude = true)]
    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            // Plays on press-down for OnPress and on release for OnRelease.
            if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
            {
               if(audio_clip_name!=null)              
                  SoundManager.PlayFX(audio_clip_name);                           
            }
        }
    }

    [Obfuscation(Exclude = true)]
    void OnClick()
    {
        if (enabled)
        {
            if (trigger == Trigger.OnClick)
            {
               if(audio_clip_name!=null)              
                  SoundManager.PlayFX(audio_clip_name);                           
            }
        }
    }
}
