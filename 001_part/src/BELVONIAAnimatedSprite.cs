/*
 * Plays a keyframed animation built from per-child timelines, loaded from a binary asset on Awake.
 * Each tick, FixedUpdate or Update (chosen by useUpdate) calls GotoNextFrame. GotoNextFrame first
 * runs any action on the current frame; otherwise it fires that frame's sound, advances the
 * counter and pushes the frame to every timeline through GotoFrame. The GotoAndPlay and
 * GotoAndStop overloads all end in GotoFrame and differ only in the playing flag they set; label
 * overloads resolve names through the Labels map. A static flag pauses every sprite at once unless
 * a sprite opts out.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BELVONIAAnimatedSprite : BELVONIAAnimatedObject
{
	public TextAsset animatedSpriteBinary;
	
	public bool preloadSounds;
	public bool useUpdate;
	
	private int _currentFrame;
	private int _totalFrames;
	private bool _isPlaying;
	/// <summary>
	/// Shared by every instance; IsPlaying reads it together with the per-sprite opt-out below.
	/// </summary>
	private static bool _areAllAnimationsPaused;
	private bool _ignoreAllAnimationsPaused;
	
	public bool useFixedFrameRate;
	private float _deltaTimeSinceLastAnimationsUpdate;
	/// <summary>
	/// Seconds per animation frame, 1/animationsFPS, set in Awake; with 30 FPS it is about 0.0333.
	/// </summary>
	private float _requiredUpdateAnimationsDeltaTime;
	private float _lastDeltaTime;
	
	/// <summary>
	/// Filled by the reader: labels map names to frames, actions and sounds are keyed by the frame
	/// they fire on, and timelines are keyed by the child object's name.
	/// </summary>
	private Dictionary<string, int> _labels = new Dictionary<string, int>();
	private Dictionary<int, BELVONIAKeyFrameAction> _actions = new Dictionary<int, BELVONIAKeyFrameAction>();
	private Dictionary<int, string> _sounds = new Dictionary<int, string>();
	private Dictionary<string, BELVONIAAnimatedObjectTimeline> _timelines = new Dictionary<string, BELVONIAAnimatedObjectTimeline>();
	
	public string soundGroupName = "DefaultSoundGroup";
	public BELVONIASoundChannel.Priorities soundPriority = BELVONIASoundChannel.Priorities.Normal;
	public float animationsFPS = 30;
	
	public bool resetAnimationWhenBecameVisible = true;
	
	public static bool AreAllAnimationsPaused
	{
		get
		{
			return _areAllAnimationsPaused;
		}
		set
		{
			_areAllAnimationsPaused = value;
		}
	}
	
	public bool IgnoreAllAnimationsPaused
	{
		get
		{
			return _ignoreAllAnimationsPaused;
		}
		set
		{
			_ignoreAllAnimationsPaused = value;
		}
	}
	
	public int TotalFrames
	{
		get
		{
			return _totalFrames;
		}
		set
		{
			_totalFrames = value;
		}
	}
	
	public bool IsPlaying
	{
		get
		{
			// Playing only if started and either nothing is globally paused or this sprite ignores
			// the global pause.
			return _isPlaying && (!_areAllAnimationsPaused || _ignoreAllAnimationsPaused);
		}
		set
		{
			_isPlaying = value;
		}
	}
	
	public Dictionary<string, BELVONIAAnimatedObjectTimeline> Timelines
	{
		get
		{
			return _timelines;
		}
		set
		{
			_timelines = value;
		}
	}
	
	public Dictionary<string, int> Labels
	{
		get
		{
			return _labels;
		}
		set
		{
			_labels = value;
		}
	}
	
	public Dictionary<int, BELVONIAKeyFrameAction> Actions
	{
		get
		{
			return _actions;
		}
		set
		{
			_actions = value;
		}
	}
	
	public Dictionary<int, string> Sounds
	{
		get
		{
			return _sounds;
		}
		set
		{
			_sounds = value;
		}
	}
	
	public int CurrentFrame
	{
		get
		{
			return _currentFrame;
		}
	}
	
	public override bool IsVisible
	{
		get
		{
			return base.IsVisible;
		}
		set
		{
			// Showing a hidden object reactivates it and restarts playback from frame 0 or from
			// the kept frame, forcing the timelines to apply it; if the object is already active,
			// nothing is done. Hiding goes to the base class.
			if(value)
			{
				if(!gameObject.active)
				{
					gameObject.active = value;
					int frame = resetAnimationWhenBecameVisible ? 0 : _currentFrame;
					GotoAndPlay(frame, true);
				}
			}
			else
			{
				base.IsVisible = value;
			}
		}
	}
	
	protected virtual void Awake()
	{
		// Must run before loading so the fixed-rate step is known; an animationsFPS of 0 yields
		// positive infinity, so the fixed-rate loop never steps.
		_requiredUpdateAnimationsDeltaTime =  1.0f / animationsFPS;
		_lastDeltaTime = _requiredUpdateAnimationsDeltaTime;
		
		if(animatedSpriteBinary != null)
		{
			BELVONIAAnimatedSpriteReader.LoadAnimatedSprite(this,  animatedSpriteBinary);
		}
	}
	
	private void FixedUpdate()
	{
		// With useUpdate off, one frame advances per physics step.
		if(IsVisible && IsPlaying && !useUpdate)
		{
			GotoNextFrame();
		}
	}
	
	private void Update()
	{
		if(IsVisible && IsPlaying && useUpdate)
		{
			// Accumulates real time and steps once per whole frame interval, keeping the
			// remainder; at 30 FPS a 0.05 s delta steps one frame and carries about 0.0167 s, and
			// a long delta steps several frames in one call.
			if(useFixedFrameRate)
			{
				_lastDeltaTime = Time.deltaTime;
				_deltaTimeSinceLastAnimationsUpdate += _lastDeltaTime;
				while (_deltaTimeSinceLastAnimationsUpdate >= _requiredUpdateAnimationsDeltaTime)
				{
					GotoNextFrame();
					_deltaTimeSinceLastAnimationsUpdate -= _requiredUpdateAnimationsDeltaTime;
				}
			}
			else
			{
				// Without a fixed rate, one frame advances per rendered frame, so speed follows
				// the frame rate.
				GotoNextFrame();
			}
		}
	}
	
	public void AddTimeline(BELVONIAAnimatedObjectTimeline timeline)
	{
		// Timelines are keyed by the child's name; a duplicate is logged and dropped. An added
		// child is reparented under this sprite, and TotalFrames grows to the longest timeline.
		if(!_timelines.ContainsKey(timeline.AnimatedObject.name))
		{
			_timelines.Add(timeline.AnimatedObject.name, timeline);
			timeline.AnimatedObject.transform.parent = transform;
			_totalFrames = Mathf.Max(_totalFrames, timeline.GetLength());
		}
		else
		{
			Debug.LogError("Error: Timeline with name = " + timeline.AnimatedObject.name + " already exist.");
		}
	}
	
	public void GotoNextFrame()
	{
		// A frame holding an action consumes the tick: its sound is not played and the counter is
		// not incremented here. The action's own jump sets the frame instead, and Stop leaves the
		// frame where it is.
		if(!CheckForActions())
		{
			CheckForSounds();
			_currentFrame++;
		
			// The counter may equal _totalFrames and wraps to 0 only once it passes it; with 10
			// frames it goes 9, 10, 0.
			if( _currentFrame > _totalFrames)
			{
				_currentFrame = 0;
			}
		
			GotoFrame(_currentFrame, false);
		}
	}
	
	private void CheckForSounds()
	{
		if(_sounds.ContainsKey(_currentFrame))
		{
			string soundsPath = _sounds[_currentFrame];
			if(BELVONIASoundManager.Instance)
			{
				// Paths containing "/sfx" go to the effect player; all others play in this
				// sprite's sound group and priority.
				if(soundsPath.Contains("/sfx"))
				{
					BELVONIASoundManager.Instance.PlaySFX(soundsPath);
				}
				else
				{
					BELVONIASoundManager.Instance.PlaySound(soundsPath, soundGroupName, soundPriority);
				}
			}
			else
			{
				Debug.Log("Error: Unable to play sound = " + soundsPath + " because there is not sound manager instance");
			}
		}
	}
	
	private bool CheckForActions()
	{
		if(_actions.ContainsKey(_currentFrame))
		{
			BELVONIAKeyFrameAction action = _actions[_currentFrame];

			switch (action.type)
			{
				case BELVONIAKeyFrameAction.ActionTypes.Stop:
					_isPlaying = false;
					break;
				
				case BELVONIAKeyFrameAction.ActionTypes.GotoAndPlay:
					GotoAndPlay(action.goToFrame);
					break;
				
				case BELVONIAKeyFrameAction.ActionTypes.GotoAndStop:
					GotoAndStop(action.goToFrame);
					break;
			}
			
			return true;
		}
		
		return false;
	}
	
	public void GotoFrame(int frame, bool force)
	{
		_currentFrame = frame;
		// Every timeline receives the same frame, with force passed through unchanged.
		foreach(KeyValuePair<string, BELVONIAAnimatedObjectTimeline> aux in _timelines)
		{
			aux.Value.GotoFrame(frame, force);
		}
	}
	
	public void GotoAndPlay(int frame)
	{
		GotoAndPlay(frame, false);
	}
	
	public void GotoAndPlay(int frame, bool force)
	{
		_isPlaying = true;
		GotoFrame(frame, force);
	}
	
	public void GotoAndPlay(string label)
	{
		GotoAndPlay(label, false);
	}

	public void GotoAndPlay(string label, bool force)
	{
		int frame = GetFrameByLabel(label);
		GotoAndPlay(frame, force);
	}
	
	public void GotoAndStop(int frame)
	{
		GotoAndStop(frame, false);
	}
	
	public void GotoAndStop(int frame, bool force)
	{
		_isPlaying = false;
		GotoFrame(frame, force);
	}
	
	public void GotoAndStop(string label)
	{
		GotoAndStop(label, false);
	}
	
	public void GotoAndStop(string label, bool force)
	{
		int frame = GetFrameByLabel(label);
		GotoAndStop(frame, force);
	}
	
	private int GetFrameByLabel(string label)
	{
		if(_labels.ContainsKey(label))
		{
			return _labels[label];
		}
		else
		{
			Debug.LogWarning("Error: label = " + label + " was not found in the animation = " + name);
			// Returns -1 for an unknown label, and the label overloads still pass that value on to
			// GotoFrame.
			return -1;
		}
	}
	
	public BELVONIAAnimatedObject GetChildByName(string name)
	{
		// Looks in the timelines first, then under this transform through Transform.Find; logs an
		// error and returns null when neither yields an animated object.
		if(_timelines.ContainsKey(name))
		{
			return _timelines[name].AnimatedObject;
		}
		else
		{
			Transform childTransform = transform.Find(name);
			if(childTransform)
			{
				BELVONIAAnimatedObject child = childTransform.GetComponent<BELVONIAAnimatedObject>();
				if(child)
				{
					return child;
				}
			}
		}
		
		Debug.LogError("Error: Child was not found by name = " + name + " in the parent " + this.name);
		
		return null;
	}
	
	public BELVONIAAnimatedSprite GetChildAnimatedSpriteByName(string name)
	{
		// The typed wrappers return null both for a missing child and for a child of another type.
		return GetChildByName(name) as BELVONIAAnimatedSprite;
	}
	
	public BELVONIASprite GetChildSpriteByName(string name)
	{
		return GetChildByName(name) as BELVONIASprite;
	}
	
	public string GetCurrentLabel()
	{
		string label = string.Empty;
		
		// Keeps the last label, in dictionary enumeration order, whose start frame is at or before
		// the current frame; returns an empty string when none qualifies.
		foreach(KeyValuePair<string, int> aux in _labels)
		{
			if(_currentFrame >= aux.Value)
			{
				label = aux.Key;
			}
		}
		
		return label;
	}
}
