/*
 * Plays sound effects and background music through a singleton component that is created on first
 * use; static entry points forward to instance methods. Each short effect gets a temporary
 * GameObject with its own AudioSource, destroyed once the clip has played. One looping long-effect
 * source and one music source live on the manager itself. Clips come from ResourcesManager, and
 * effect clips can be kept in a name-keyed cache. The sound and music toggles are saved in
 * PlayerPrefs, read in Awake, and checked by every play method. Background music settings come
 * from the current ScreenManager screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Reflection.ObfuscationAttribute(Exclude=true)]
public class SoundManager : MonoBehaviour {
	
	//#####################################################################
	// PRIVATE VARIABLES
	//#####################################################################
	private static SoundManager instance;
	
	/// <summary>
	/// Created in Awake. stop_bg_music also clears its clip, so a stopped track is not resumed by a
	/// plain Play.
	/// </summary>
	private AudioSource audioSourceMusic;
	private AudioSource audioSourceLongFX;
	private Camera audioCam;
	/// <summary>
	/// Holds a clip only after a load returned non-null with save_to_cache set; a cached clip is
	/// returned on later calls whatever flag they pass.
	/// </summary>
	private Dictionary<string, AudioClip> fx_cache = new Dictionary<string, AudioClip>();
	
	//#####################################################################
	// PUBLIC VARIABLES
	//#####################################################################
	internal static bool enable_sound = true;
	/// <summary>
	/// These defaults are replaced in Awake from PlayerPrefs, where a missing key reads as 1,
	/// meaning enabled.
	/// </summary>
	internal static bool enable_music = true;
	/// <summary>
	/// Name of the track last requested. PlayBgMusic uses it to avoid restarting the same track,
	/// and stop_bg_music resets it.
	/// </summary>
	private static string current_bg_music = string.Empty;

	
	//#####################################################################
	// UNITY FUNCTIONS
	//#####################################################################
	 
	private void Awake() {
		// instance is set first, so a static call during start-up does not make get_instance build
		// a second manager.
		instance = this;
		
		// Removes every existing AudioSource right away rather than at the end of the frame, so
		// only the two sources added next remain on this object.
		AudioSource[] sources = gameObject.GetComponents<AudioSource>();
		for (int i = 0; i < sources.Length; i++) {
			DestroyImmediate (sources[i]);
		}
		
		audioSourceMusic = gameObject.AddComponent<AudioSource>();
		audioSourceLongFX = gameObject.AddComponent<AudioSource>();
		
		enable_music = PlayerPrefs.GetInt("ENABLE_MUSIC",1) == 1;
		enable_sound = PlayerPrefs.GetInt("ENABLE_SOUND",1) == 1;
	}
	
	private void OnApplicationQuit() {
		Destroy(gameObject);
	}

	 
	//#####################################################################
	// PUBLIC FUNCTIONS (static)
	//#####################################################################
	public static void set_enable_music(bool _enable)	{
		// Besides saving the flag, this immediately starts the current screen's music or stops
		// playback.
		enable_music = _enable;
		PlayerPrefs.SetInt("ENABLE_MUSIC", _enable ? 1 : 0);
		PlayerPrefs.Save();
		if(_enable) {
			PlayBackgroundMusic();
		} else {
			StopBgMusic();
		}
	}
	
	public static void set_enable_sound(bool _enable) {
		enable_sound = _enable;
		PlayerPrefs.SetInt("ENABLE_SOUND", _enable ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Builds a new GameObject named "SoundManager" when none is registered. Adding the component
	/// runs its Awake, which creates the sources and reads the saved toggles.
	/// </summary>
	private static SoundManager get_instance() {
		if (instance == null) {
			GameObject go = new GameObject ("SoundManager");
			instance = go.AddComponent<SoundManager>();
		}
		return instance;
	}	
	
	//#####################################################################
	// PUBLIC FX FUNCTIONS (static)
	//#####################################################################
	public static void PlayFX(string clip_name) {
		PlayFX(clip_name, true);
	}
	
	public static void PlayFX(string clip_name, bool save_to_cache) {
		get_instance().play_fx(clip_name, save_to_cache, 1f, 1f);
	}

	public static void PlayFX(string clip_name, bool save_to_cache, float pitch, float volume=1f) {
		get_instance().play_fx(clip_name, save_to_cache, pitch, volume);
	}

	public static void LongFXPitch(float pitch)  {
		get_instance().audioSourceLongFX.pitch = pitch;
	}
	
	/// <summary>
	/// Play long audio under another sound, 
	/// if pitch 0 it can be used as Ambient by change AudioSource pitch for other value 
	/// </summary>
	public static void PlayLongFX(string clip_name, float pitch = 1f) {
		// Replaces whatever the single long-effect source was playing and loops the new clip.
		get_instance().play_long_fx(clip_name, pitch);
	}
	
	public static void StopFX(string clip_name) {
		// stop_fx looks the object up by name, so it destroys the first active object in the scene
		// named clip_name, which need not be an effect object.
		get_instance().stop_fx(clip_name);
	}		
	
	public static void StopLongFX() {
		get_instance().stop_long_fx();
	}	
	
	//#####################################################################
	// PUBLIC BG FUNCTIONS (static) 
	//#####################################################################	
	
	public static void PlayBgMusic(string clip_name, float volume, float pitch) {
		// An empty name means no music for this screen, so playback stops and the stored name is
		// cleared.
		if(clip_name == string.Empty) {
			StopBgMusic();
			return;
		}
		
		// The same track is already playing, so only volume and pitch change instead of restarting
		// it from the beginning.
		if(current_bg_music == clip_name && get_instance().audioSourceMusic.isPlaying) {
			get_instance().audioSourceMusic.volume = volume;
			get_instance().audioSourceMusic.pitch = pitch;
			return;
		}
		
		
		// The name is stored even when music is disabled and play_bg_music returns early. The
		// isPlaying check above keeps that name from blocking a later start.
		current_bg_music = clip_name;
		get_instance().play_bg_music(clip_name, volume, pitch);
	}
		
	public static void PlayBackgroundMusic() {

		// Volume and pitch come from the active screen, so re-enabling music resumes that screen's
		// track.
		string clip_name = ScreenManager.get_current_screen().GetBackgroundClipName();
		float volume = ScreenManager.get_current_screen().GetBackgroundVolume();
		float pitch = ScreenManager.get_current_screen().GetBackgroundPitch();
		
		PlayBgMusic(clip_name, volume, pitch);
	}	

	public static void SetBgMusicVolume(float volume) {
		get_instance().audioSourceMusic.volume = volume;
	}

	public static void SetBgMusicPitch(float pitch) {
		get_instance().audioSourceMusic.pitch = pitch;
	}
	
	public static void StopBgMusic()
	{
		get_instance().stop_bg_music();
	}	

	
	//#####################################################################
	// FX FUNCTIONS 
	//#####################################################################	
	private void play_fx(string clip_name, bool save_to_cache, float pitch, float volume=1f) 
	{
		if(!enable_sound)
			return;
		
		AudioClip clip = load_fx(clip_name, save_to_cache);
		if(clip != null) {
			GameObject fx_object = new GameObject(clip_name);
			AudioSource source = fx_object.AddComponent<AudioSource>();
			source.volume = volume;
			source.pitch = pitch;
			source.clip = clip;
			source.Play();
			
			// Lifetime is divided by pitch because pitch changes playback speed. A 2-second clip
			// at pitch 2 plays for 1 second, so its object is destroyed after 2 / 2 = 1 s.
			Destroy(fx_object, clip.length / pitch);
		}
		
	}
	

	
	private void play_long_fx(string clip_name, float pitch) {
		
		if(!enable_sound)
			return;
		
		// Long effects always go through the caching overload.
		AudioClip clip = load_fx(clip_name);
		if(clip != null && audioSourceLongFX != null) {

			audioSourceLongFX.pitch = pitch;
			audioSourceLongFX.clip = clip;
			audioSourceLongFX.loop = true;
			audioSourceLongFX.Play();
		}
	}
		
	private void stop_long_fx() {
		if(audioSourceLongFX != null) {
			audioSourceLongFX.Stop();
		}
	}
	
	private void stop_fx(string clip_name) {
		GameObject fx_object = GameObject.Find(clip_name);
		if(fx_object != null) {
			Destroy (fx_object);
		}
	}
	//#####################################################################
	// BG MUSIC 
	//#####################################################################
	private void play_bg_music(string clip_name, float volume, float pitch) {
		
		if(!enable_music)
			return;
		
		// The clip loads synchronously and is passed as the sender. OnBgMusicLoaded applies the
		// screen's volume and pitch, and the next two lines then override them with the caller's
		// values.
		AudioClip clip = ResourcesManager.instance.LoadSound(clip_name);
		OnBgMusicLoaded(clip, null);
		audioSourceMusic.volume = volume;
		audioSourceMusic.pitch = pitch;
	}
	
	private void OnBgMusicLoaded(object sender, EventArgs e) {
		// A null clip leaves the music source untouched, so the previous track, if any, keeps
		// playing.
		if(sender != null && sender is AudioClip) {
			audioSourceMusic.volume = ScreenManager.get_current_screen().GetBackgroundVolume();
			audioSourceMusic.pitch = ScreenManager.get_current_screen().GetBackgroundPitch();
			audioSourceMusic.loop = true;
			audioSourceMusic.clip = (AudioClip)sender;
			audioSourceMusic.Play();
		}
	}

	private void stop_bg_music() {
		if(audioSourceMusic != null) {
			audioSourceMusic.Stop();
			// Clearing the clip and the stored name makes the next PlayBgMusic with the same name
			// start it afresh.
			audioSourceMusic.clip = null;
			current_bg_music = string.Empty;
		}
	}

	//#################################################################
	// UTILITES
	//#################################################################
	private AudioClip load_fx(string clip_name) {
		return load_fx(clip_name, true);
	}

	private AudioClip load_fx(string clip_name, bool save_to_cache)
	{
		// A cached clip is returned before save_to_cache is considered.
		if(fx_cache.ContainsKey(clip_name)) {
			return fx_cache[clip_name];
		}
		
		AudioClip clip = ResourcesManager.instance.LoadSound(clip_name);
		if(clip != null) {
			// Without save_to_cache, each call loads the clip again from ResourcesManager.
			if(!fx_cache.ContainsKey(clip_name) && save_to_cache) {
				fx_cache.Add(clip_name, clip);
			}
		}
		
		return clip;
	}


} // class SoundManager 
