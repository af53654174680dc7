/// <summary>
/// Settings window. Init sets the music and sound checkboxes' starting state from SoundManager's
/// current flags. Each checkbox callback writes its new state back through the matching
/// SoundManager setter.
/// </summary>
public class Window_Settings : WindowBase {

    public UICheckbox checkboxMusic;
    public UICheckbox checkboxSound;

	public override EGameWindow GetWindowType() {
		return EGameWindow.wnd_settings;
	}

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void Init(object init_params)
    {
        checkboxMusic.startsChecked = SoundManager.enable_music;
        checkboxSound.startsChecked = SoundManager.enable_sound;
    }

    void OnCheckMusic(bool isChecked)
    {
        SoundManager.set_enable_music(isChecked);
    }

    void OnCheckSound(bool isChecked)
    {
        SoundManager.set_enable_sound(isChecked);
    }
}
