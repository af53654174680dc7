/*
 * Base screen. Subclasses override its type, background music settings, back handling and close
 * permission. Start plays background music and reports the screen as loaded.
 */
using UnityEngine;

public class ScreenBase: MonoBehaviour
{
	public virtual EScreen GetScreenType()
	{
		return EScreen.invalid;
	}

	public virtual void Init(object init_params)
	{

	}

	public virtual string GetBackgroundClipName()
	{
		return "game_music";
	}

	public virtual float GetBackgroundVolume()
	{
		return 1f;
	}

	public virtual float GetBackgroundPitch()
	{
		return 1f;
	}

	public virtual void Start()
	{
        SoundManager.PlayBackgroundMusic();
		ScreenManager.ScreenIsLoaded(GetScreenType());
	}

	public virtual void OnBack()
	{
	}

	public virtual bool CanCloseScreen()
	{
		return true;
	}
}
