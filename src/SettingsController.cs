/*
 * Connects the music and sound checkboxes to SoundManager: Awake sets their starting state from
 * the current flags, and the check handlers write changes back.
 */
using HighRoller;
using System.Reflection;
using UnityEngine;

[Obfuscation(Exclude = true)]
public class SettingsController : MonoBehaviour {

    public UICheckbox checkboxMusic;
    public UICheckbox checkboxSound;

	void Awake () {
        checkboxMusic.startsChecked = SoundManager.enable_music;
        checkboxSound.startsChecked = SoundManager.enable_sound;
	}

    [Obfuscation(Exclude = true)]
    private void OnCheckMusic(bool isChecked) {
        SoundManager.set_enable_music(isChecked);
    }
    
    [Obfuscation(Exclude = true)]
    private void OnCheckSound(bool isChecked) {
        SoundManager.set_enable_sound(isChecked);
    }    
}
