/*
 * Plays sounds by routing requests into named sound groups, and drives one persistent, looping
 * background-music source with cross-fades. Awake reads the stored volumes, registers the static
 * instance, creates the SFX and default groups, then finds or creates the music source and only
 * after that restores the mute flags, because muting touches both the groups and the source. Each
 * frame Update advances any pending fade and then calls Step on every group. Mute state is
 * persisted as the mere presence of PlayerPrefs keys and volumes as floats. Clips come through a
 * static cache keyed by location, which OnDestroy clears.
 */
using UnityEngine;
using System.Collections.Generic;
public class BELVONIASoundManager : MonoBehaviour
{  	
	public const string DEFAULT_SOUND_GROUP_NAME = "DefaultSoundGroup";
	public const string SFX_SOUND_GROUP_NAME = "SFXsGroup";
	/// <summary>
	/// Separator for sound scripts; PlaySoundScript splits on it and drops empty pieces.
	/// </summary>
	public const char SOUND_SCRIPT_SEPARATOR = ',';
	public const string SFX_FOLDER = "/sfx";
	
	public const string BACKGROUND_MUSIC_AUDIO_SOURCE_NAME = "BackgroundMusicSource";

	public const string GLOBAL_VOLUME_KEY = "GlobalVolume";
	public const string MUSIC_VOLUME_KEY = "MusicVolume";
	/// <summary>
	/// Only the presence of this key matters: SetMuted writes it when muting and deletes it when
	/// unmuting, and both the IsMuted getter and Awake test HasKey rather than the stored value.
	/// </summary>
	private const string MUSIC_MUTED_KEY = "MusicMuted";
	private const string BG_MUSIC_MUTED_KEY = "BGMusicMuted";
	
	/// <summary>
	/// Read only in Awake to size the SFX group; changing it later has no effect on the existing
	/// group.
	/// </summary>
	public int simmultaneousSoundsInSFXGroup = 5;
	public BELVONIASoundGroup.Criterias sfxSoundGroupCriteria;
	
	public int simultaneousSoundsInDefaultGroup = 1;
	public BELVONIASoundGroup.Criterias defaultSoundGroupCriteria;
	
	public AudioClip backgroundMusicAudioClip;
	
	/*	CHANNELS   */
	private BELVONIASoundGroup _sfxGroup;
	
	/// <summary>
	/// Holds every group by name, including the SFX and default groups created in Awake. Names must
	/// be unique because AddSoundGroup uses Dictionary.Add.
	/// </summary>
	private Dictionary<string, BELVONIASoundGroup> _soundGroups = new Dictionary<string, BELVONIASoundGroup> ();
	
	private bool _isEnabled = true;
	private bool _isPaused = false;
	/// <summary>
	/// Static so the source outlives this component; together with DontDestroyOnLoad it lets a new
	/// manager in the next scene reuse the same playing source.
	/// </summary>
	private static AudioSource _backgroundMusicSource;
	private static BELVONIASoundManager _instance;

	/// <summary>
	/// Shared by every instance; filled by LoadAudioClip only on successful loads.
	/// </summary>
	private static Dictionary<string, AudioClip> _loadedAudioClips = new Dictionary<string, AudioClip>();

	private static bool _isMuted;
	private static bool _isMusicMuted;
	
	private float _generalVolume = 0.5f;
	private float _musicVolume = 0.5f;
	
	//	Fading
	private bool _startFadeIn = false;
	private bool _startFadeOut = false;
	private float _fadeTime = 0;
	private AudioClip _targetBackgroundMusic;
		
	//	PROPERTIES
	public static BELVONIASoundManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// The getter reports the persisted key, while the setter compares against the cached _isMuted
	/// field, so SetMuted runs only when the requested state differs from that field.
	/// </summary>
	public bool IsMuted
	{
		get
		{
			return PlayerPrefs.HasKey(MUSIC_MUTED_KEY);
		}
		set
		{
			if (_isMuted != value)
				SetMuted (value);
		}
	}
	
	public bool IsMusicMuted
	{
		get
		{
			return PlayerPrefs.HasKey(BG_MUSIC_MUTED_KEY);
		}
		set
		{
			if (_isMusicMuted != value)
				SetMusicMuted (value);
		}
	}
	
	public float GeneralVolume
	{
		get
		{
			return _generalVolume;
		}
		// Pushes the new volume to every channel of every group, then persists it so Awake
		// restores it next run.
		set
		{
			_generalVolume = value;
			UpdateAllGroupsVolume();
			PlayerPrefs.SetFloat(GLOBAL_VOLUME_KEY, value);
		}
	}

	public float MusicVolume
	{
		get
		{
			return _musicVolume;
		}
		// Also the target level the fade-in in Update moves toward; the source is only touched
		// when it exists.
		set
		{
			_musicVolume = value;
			
			if (_backgroundMusicSource != null)	
				_backgroundMusicSource.audio.volume = _musicVolume;

			PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, value);
		}
	}
	
	public bool IsEnabled
	{
		get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
		}
	}
	
	public bool IsPaused
	{
		get
		{
			return _isPaused;
		}
		set
		{
			// Groups are updated only on a real change, so repeated assignments of the same value
			// cost nothing.
			if (_isPaused != value)
			{
				_isPaused = value;
	
				foreach (KeyValuePair<string, BELVONIASoundGroup> pair in _soundGroups)
    			{
        			pair.Value.IsPaused = value;
    			}
			}
		}
	}
	
	public AudioClip BackgroundMusicAudioClip
	{
		get
		{
			return _backgroundMusicSource.clip;
		}
		// Assigning the clip that is already set does nothing, so the current track is not
		// restarted. A different clip (or null) is set, the volume is reset to _musicVolume, and
		// playback starts from the beginning.
		set
		{
			if (_backgroundMusicSource.clip != value)
			{
				_backgroundMusicSource.clip = value;
				_backgroundMusicSource.audio.volume = _musicVolume;
				_backgroundMusicSource.Play();
			}
		}
	}
	
	//	GLOBALS
	public void PauseMusicBackground()
	{
		if (_backgroundMusicSource.clip != null)
		{
			_backgroundMusicSource.Pause();
		}
	}
	
	public void ResumeMusicBackground()
	{
		if (_backgroundMusicSource.clip != null)
		{
			_backgroundMusicSource.Play();
		}
	}
	
	#region INITIALIZATION
	/// <summary>
	/// Order matters: _sfxGroup must be assigned before UpdateAllGroupsVolume can run, and the
	/// music source must exist before SetMuted or SetMusicMuted dereference it.
	/// </summary>
	void Awake()
	{
		_generalVolume = PlayerPrefs.GetFloat(GLOBAL_VOLUME_KEY, 0.5f);
		_musicVolume = PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 0.5f);
		
		_instance = this;
		_sfxGroup = AddSoundGroup(SFX_SOUND_GROUP_NAME, simmultaneousSoundsInSFXGroup, sfxSoundGroupCriteria);
		
		AddSoundGroup(DEFAULT_SOUND_GROUP_NAME, simultaneousSoundsInDefaultGroup, defaultSoundGroupCriteria);
		
		InitializeBackgroundMusicAudioSource();
		
		if (PlayerPrefs.HasKey(MUSIC_MUTED_KEY))
			SetMuted(true);
		if (PlayerPrefs.HasKey(BG_MUSIC_MUTED_KEY))
			SetMusicMuted(true);
	}

	/// <summary>
	/// Only records the request; Update does the fade-out, clip swap and fade-in over later frames.
	/// Asking for the clip that is already assigned changes nothing.
	/// </summary>
	public void FadeInNewBackgroundMusic(AudioClip pTargetMusic, float pTime)
	{	
		if (!_backgroundMusicSource)
		{
			BackgroundMusicAudioClip = pTargetMusic;
		}
		else if (_backgroundMusicSource.clip != pTargetMusic)
		{	
			_fadeTime = pTime;
			_targetBackgroundMusic = pTargetMusic;
			_startFadeOut = true;
		}
	}
	
	void InitializeBackgroundMusicAudioSource()
	{
		// A source kept from an earlier scene is reused; otherwise one is looked up by name, and
		// only as a last resort created, looping and kept across scene loads.
		if(!_backgroundMusicSource)
		{
			GameObject musicSource = GameObject.Find(BACKGROUND_MUSIC_AUDIO_SOURCE_NAME);
			if (musicSource)
			{
				Debug.Log("Background Music Source was found.");
				_backgroundMusicSource = musicSource.GetComponent<AudioSource>();
			}
			else
			{
				musicSource = new GameObject(BACKGROUND_MUSIC_AUDIO_SOURCE_NAME);
				_backgroundMusicSource = musicSource.AddComponent<AudioSource>();
				_backgroundMusicSource.loop = true;
				DontDestroyOnLoad(musicSource);
			}
		}
		// Applies the inspector clip through the property, so a reused source already playing that
		// clip keeps playing without a restart.
		BackgroundMusicAudioClip = backgroundMusicAudioClip;
	}
	#endregion
	
	void Update()
	{
		if (_startFadeOut)
		{
			// Mathf.Lerp clamps t to [0,1], so larger _fadeTime fades faster. Example: _fadeTime
			// 3, deltaTime 0.02 gives t 0.06, taking volume 0.5 to 0.47 this frame; t of 1 or more
			// jumps straight to 0.
			_backgroundMusicSource.volume = Mathf.Lerp(_backgroundMusicSource.volume, 0, _fadeTime * Time.deltaTime);
			// Lerp approaches zero without reaching it, so the fade ends below 0.1; the new clip
			// is swapped in and the volume forced to 0 before the fade-in begins.
			if (_backgroundMusicSource.volume < 0.1)
			{
				_startFadeOut = false;
				BackgroundMusicAudioClip = _targetBackgroundMusic;
				_backgroundMusicSource.volume = 0;
				_startFadeIn = true;
			}
		}
		
		if (_startFadeIn)
		{
			_backgroundMusicSource.volume = Mathf.Lerp(_backgroundMusicSource.volume, _musicVolume, _fadeTime * Time.deltaTime);
			// Same approach in reverse: within 0.1 of _musicVolume the volume snaps to the target
			// and both fade flags clear.
			if (Mathf.Abs(_backgroundMusicSource.volume - _musicVolume) < 0.1)
			{
				_startFadeOut = false;
				_startFadeIn = false;
				
				_backgroundMusicSource.volume = _musicVolume;
			}		
		}
		// Groups advance after the fade logic on every frame, fading or not.
		Step();
	}
	
	#region MUTING
	private void SetMusicMuted(bool muted)
	{
		_isMusicMuted = muted;
		
		// Affects only the background source; sound groups keep playing.
		_backgroundMusicSource.mute = muted;
		
		if (muted)
			PlayerPrefs.SetString(BG_MUSIC_MUTED_KEY, "true");
		else
			PlayerPrefs.DeleteKey(BG_MUSIC_MUTED_KEY);

	}
	
	private void SetMuted(bool muted)
	{
		_isMuted = muted;
		// Global mute silences the music source and every group's channels together.
		_backgroundMusicSource.mute = muted;
		
		foreach (KeyValuePair<string, BELVONIASoundGroup> pair in _soundGroups)
    	{
        	pair.Value.IsMuted = muted;
    	}
		
		if (muted)
			PlayerPrefs.SetString(MUSIC_MUTED_KEY, "true");
		else
			PlayerPrefs.DeleteKey(MUSIC_MUTED_KEY);
	}
	#endregion

	#region PLAY SOUNDS
	public BELVONIASoundChannel PlaySFX(string pLocation)
	{
		return PlaySFX(pLocation, BELVONIASoundChannel.Priorities.Normal);
	}
	
	public BELVONIASoundChannel PlaySFX(string pLocation, BELVONIASoundChannel.Priorities priority)
	{
		return PlaySFX(pLocation, priority, null);
	}
	
	public BELVONIASoundChannel PlaySFX(string pLocation, BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback)
	{
		if (_isEnabled)
		{	
			// SFX always go through the dedicated group, independent of any group name.
			return _sfxGroup.PlaySound(pLocation, priority, callback);
		}
		return null;
	}	
	
	public BELVONIASoundChannel PlaySound(string pLocation)
	{
		return PlaySound(pLocation, DEFAULT_SOUND_GROUP_NAME, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySound(string pLocation, string pSoundGroup)
	{
		return PlaySound(pLocation, pSoundGroup, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySound(string pLocation, string pSoundGroup, BELVONIASoundChannel.Priorities priority)
	{
		return PlaySound(pLocation, pSoundGroup, priority, null);
	}
	
	public BELVONIASoundChannel PlaySound(string pLocation, string pSoundGroup, BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback)
	{
		// A single location is wrapped in a one-item list so every PlaySound overload ends up in
		// PlaySoundList.
		List<string> locations = new List<string>();
		locations.Add(pLocation);
		return PlaySoundList(locations, pSoundGroup, priority, callback);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript)
	{
		return PlaySoundScript(soundScript, DEFAULT_SOUND_GROUP_NAME, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript, string pSoundGroup)
	{
		return PlaySoundScript(soundScript, pSoundGroup, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript, string pSoundGroup, BELVONIASoundChannel.Priorities priority)
	{
		return PlaySoundScript(soundScript, pSoundGroup, priority, null);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript, string pSoundGroup, BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback)
	{
		if (_isEnabled)
		{	
			// Example: "hit,,boom" splits into "hit" and "boom"; the empty piece is dropped. A
			// null script throws here.
			string[] names = soundScript.Split(new char[]{SOUND_SCRIPT_SEPARATOR}, System.StringSplitOptions.RemoveEmptyEntries);
			BELVONIASoundGroup group = GetSoundGroupByName(pSoundGroup);
			return group.PlaySoundList(names, priority, callback);
		}
		
		return null;
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds)
	{
		return PlaySoundList(pSounds, DEFAULT_SOUND_GROUP_NAME, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds, string pSoundGroup)
	{
		return PlaySoundList(pSounds, pSoundGroup, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds, string pSoundGroup, BELVONIASoundChannel.Priorities priority)
	{
		return PlaySoundList(pSounds, pSoundGroup, priority, null);
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds, string pSoundGroup, BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback)
	{
		if (_isEnabled)
		{
			BELVONIASoundGroup group = GetSoundGroupByName(pSoundGroup);
			return group.PlaySoundList(pSounds, priority, callback);
		}
		return null;
	}
	#endregion
	
	#region SOUND MANAGEMENT
	public void UpdateAllGroupsVolume()
	{
		_sfxGroup.AdjustVolumeForAllChannels(_generalVolume);
		foreach (KeyValuePair<string, BELVONIASoundGroup> pair in _soundGroups)
    	{
    	    pair.Value.AdjustVolumeForAllChannels(_generalVolume);
    	}
	}
		
	/// <summary>
	/// An unknown name creates and registers a new group with the default group's size and
	/// criteria, so later calls with the same name reuse it.
	/// </summary>
	public BELVONIASoundGroup GetSoundGroupByName(string soundGroupName)
	{	
		if (_soundGroups.ContainsKey(soundGroupName))
		{
			return _soundGroups[soundGroupName];
		}
		return AddSoundGroup(soundGroupName, simultaneousSoundsInDefaultGroup, defaultSoundGroupCriteria);
	}
	
	public BELVONIASoundGroup AddSoundGroup(string pName, int simultaneousSounds, BELVONIASoundGroup.Criterias criteria)
	{
		BELVONIASoundGroup group = new BELVONIASoundGroup(pName, simultaneousSounds, criteria);	
		// Dictionary.Add throws ArgumentException for a name already present, e.g. calling this
		// with SFX_SOUND_GROUP_NAME after Awake.
		_soundGroups.Add(pName, group);
		return group;
	}
	
	private void Step()
	{
		foreach (KeyValuePair<string, BELVONIASoundGroup> pair in _soundGroups)
    	{
        	pair.Value.Step();
    	}
	}

	public void StopAllGroups()
	{		
		foreach (KeyValuePair<string, BELVONIASoundGroup> pair in _soundGroups)
    	{
        	pair.Value.StopAllChannels();
    	}
	}
	
	public void PauseAllPlayingChannels()
	{		
		foreach (KeyValuePair<string, BELVONIASoundGroup> pair in _soundGroups)
    	{
        	pair.Value.PauseAllPlayingChannels();
    	}
	}
	
	public void ResumeAllChannels()
	{		
		foreach (KeyValuePair<string, BELVONIASoundGroup> pair in _soundGroups)
    	{
        	pair.Value.ResumeAllChannels();
    	}
	}
	#endregion SOUND MANAGEMENT
	
	void OnDestroy()
	{	
		// Clearing the cache drops its references so UnloadUnusedAssets can release clips nothing
		// else holds.
		_instance = null;
		_loadedAudioClips.Clear();
		Resources.UnloadUnusedAssets();
	}

	#region RESOURCE LOADER
	/// <summary>
	/// Lookup order: static cache by the given location, then Resources at the localized path.
	/// </summary>
	public static AudioClip LoadAudioClip(string location)
	{
		//	Try to load from memory
		if (_loadedAudioClips.ContainsKey(location))
		{
			return _loadedAudioClips[location];
		}
		
		//	Try to load from resources folder
		string localizedPath = BELVONIALocalizer.LocalizeSound(location);
		// The clip loads from the localized path but is cached under the unlocalized location, so
		// later calls for that location return this clip without localizing again.
		AudioClip audioClip = Resources.Load (localizedPath) as AudioClip;	
		if (audioClip)
		{
			_loadedAudioClips.Add(location, audioClip);
			return audioClip;
		}
		// Failures are not cached, so each call for a missing clip retries Resources.Load.
		Debug.Log("Audio clip = "+location+" was not found");
  		return null;
	}
	#endregion

}
