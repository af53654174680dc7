/*
 * Slot-play screen with its own theme and quieter music. Start counts this visit. On the first
 * recorded play, it grants 100 extra wild and 100 extra bonus marks and opens the present window.
 */
using UnityEngine;

public class ScreenSlots : ScreenBase
{
	public override string GetBackgroundClipName()
	{
		return "slot_theme";
	}

	
  
	/// <summary>
	/// Pitch rises to 1.15 while free spins remain, and otherwise stays normal.
	/// </summary>
	public override float GetBackgroundPitch()
	{
		return World.player.get_free_spins_count() == 0 ? 1.0f : 1.15f;
	}
    public override float GetBackgroundVolume()
    {
        return 0.6f;
    }

	public override EScreen GetScreenType()
	{
		return EScreen.slots;
	}

	public override void Init(object init_params)
	{

	}

	public override void Start()
	{
        // Repeats the base Start steps instead of calling base.Start, then adds the play-count
        // logic.
        SoundManager.PlayBackgroundMusic();
        ScreenManager.ScreenIsLoaded(GetScreenType());
		World.player.update_play_times();
		if (World.player.play_times() == 1)
		{
			World.player.update_extra_wild_count(100);
			World.player.update_extra_bonus_count(100);
			WindowManager.show_window(EGameWindow.wnd_extra_marks_present);
		}
	}
	
	void ShowFirstPayButton()
	{
		GameObject prefab = Resources.Load("prefabs/first_pay_button") as GameObject;
		GameObject button = GameObject.Instantiate(prefab) as GameObject;
		button.transform.parent = this.transform;
		
		button.transform.localPosition = new Vector3(-574, 254, -2);
		button.transform.localScale = Vector3.one;
	}


	private void on_button_lobby()
	{
		ScreenManager.load_screen(EScreen.lobby);
	}
	
	
	/// <summary>
	/// Back first turns auto-spin off. Only when auto-spin is off and no spin is running does it
	/// return to the lobby.
	/// </summary>
	public override void OnBack()
	{
		if (UIAutoSpinButton.AutoMode)
		{
			UISlotController.instance.SetAutoSpinMode(false);
		}
		else if (!UISlotController.isPlaying)
		{
			on_button_lobby();
		}
	}

  
}
