using UnityEngine;
using System.Collections.Generic;

public class BELVONIASoundChannel
{			
	//
	// Sound Play Priority
	//
	public enum Priorities
	{
		Low,
		Normal,
		Highest,
		StopAll,
	}
	
    //
    // Declarations
    //
    public delegate void OnPlaybackCompleteDelegate(BELVONIASoundChannel sender);

	//
	// variables
	//
	private List<AudioClip> _audioClips  = new List<AudioClip>();
	private BELVONIASoundGroup _parentSoundGroup;
    private AudioSource  _channel;
    private int _soundIndex;
	private AudioClip _currentAudioClip;
	private Priorities _priority;
	private OnPlaybackCompleteDelegate _onSoundPlaybackComplete;
	private bool _isPaused;

	public BELVONIASoundChannel(BELVONIASoundGroup parentGroup)
	{
		_channel = BELVONIASoundManager.Instance.gameObject.AddComponent<AudioSource>();
		_soundIndex = 0;
		_parentSoundGroup = parentGroup;
	}

	//
	// Properties
	//
	public bool IsPlaying
	{
		get { return _channel.clip != null; }
	}

	public bool IsPaused
	{
		get { return _isPaused; }
		set
		{
			if (_isPaused != value)
			{
				_isPaused = value;
				
				if (value)
					_channel.Pause();
				else
					_channel.Play();
			}
		}
	}

	public bool IsMuted
	{
		get { return _channel.mute; }
		set 
	    { 
			if (_channel.mute != value) 
				_channel.mute = value;
	    }
	}
	
	public Priorities Priority
	{
		get { return _priority; }
		set { _priority = value; }
	}

	public OnPlaybackCompleteDelegate OnSoundPlaybackComplete
	{
		get { return _onSoundPlaybackComplete; }
		set { _onSoundPlaybackComplete = value; }
	}

	public BELVONIASoundGroup ParentSoundGroup
	{
		get { return _parentSoundGroup; }
	}

	//
	// Public Methods
	//
	public void Step()
	{
		// Just step through clips if there no reason to add delays 
		// with the delay add in inside the AudioSource clip.
		if (!_isPaused && _channel.clip != null && !_channel.isPlaying)
		{
			int next = _soundIndex + 1;
			if (_audioClips.Count > next)
			{
				// Move to the next channel in the list
				PlaySoundAtIndex(next);
			}
			else
			{
				// Stop the channel
				Stop();
			}
		}
		else if (_channel.clip == null)
		{
			// None of the sounds could be loaded: the playback is over at once.
			NotifyOnSoundPlaybackComplete();
		}
	}

    void NotifyOnSoundPlaybackComplete()
    {
        if (_onSoundPlaybackComplete != null)
        {
			OnPlaybackCompleteDelegate callback = _onSoundPlaybackComplete;
			_onSoundPlaybackComplete = null;
			callback(this);
		}
    }

	public float PlaySoundList(string[] pLocations, OnPlaybackCompleteDelegate pCallback)
	{
		float soundListLength = 0.0f;
		_soundIndex = 0;
		_onSoundPlaybackComplete = pCallback;
		
		_audioClips.Clear();
		for (int i = 0; i < pLocations.Length; i++)
		{
			AudioClip audioClip = BELVONIASoundManager.LoadAudioClip(pLocations[i]);
			if (audioClip != null)
			{
				_audioClips.Add(audioClip);
				soundListLength += audioClip.length;
			}
		}
		
		PlaySoundAtIndex(_soundIndex);
		
		return soundListLength;
	}

	public float PlaySound(List<string> pClips, OnPlaybackCompleteDelegate pCallback)
	{
		return PlaySoundList(pClips.ToArray(), pCallback);
	}

	private void PlaySoundAtIndex(int soundIndex)
	{
		if (_audioClips.Count > soundIndex)
		{
			_soundIndex = soundIndex;
			
			_channel.clip = _audioClips[soundIndex];
			
			// Make sure that the channel is not paused.
			_isPaused = false;
			
			// Set new volume because if there's been change in the volume after 
			// the sound channel was created, this new volume isn't set.
			_channel.volume = BELVONIASoundManager.Instance.GeneralVolume;
			
			_channel.Play();
		}
	}
	
	public void Stop()
	{
		if (IsPlaying)
		{
			_channel.Stop();
			_channel.clip = null;
			_audioClips.Clear();
			_priority = Priorities.Low;
			
			NotifyOnSoundPlaybackComplete();
		}
	}

	public AudioSource Channel
	{
		get { return _channel; }
	}

	public void AdjustVolume(float newVolume)
	{
		_channel.volume = newVolume;
	}
	
	public float GetVolume()
	{
		return _channel.volume;
	}	
}
