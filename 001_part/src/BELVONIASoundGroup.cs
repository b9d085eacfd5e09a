/*
 * Keeps a fixed pool of sound channels, created in the constructor, and routes each play request
 * to one of them by priority and by the group's rule for ties. The single-location and list
 * overloads all end in the array overload, which picks a channel, stops what it held (or stops
 * every channel for StopAll), sets the priority and passes the locations to that channel. Pause,
 * mute, volume and stop are applied to each channel in turn. Step must be called regularly so
 * channels can move through their clip lists and fire their completion callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class BELVONIASoundGroup
{
    //
    // Sound Group Criteria
    //	
	public enum Criterias
	{
		/// <summary>
		/// Decides ties against a busy channel: Replace lets a new sound take a channel of equal
		/// priority, while Keep needs a strictly higher one. For example, a Normal request when
		/// every channel is busy at Normal takes the first channel under Replace but gets null
		/// under Keep.
		/// </summary>
		ReplaceOldChannelWithSamePriority,
		KeepOldChannelWithSamePriority,
	}

	//
	// variables
	//
	private Criterias _criteria;    
    private string _name;
	private List<BELVONIASoundChannel> _channels  = new List<BELVONIASoundChannel>();
	private bool _isPaused;
	private bool _isMuted;

	/// <summary>
	/// Each channel adds its own AudioSource to the sound manager's GameObject, so pChannels is the
	/// most sounds this group can play at once; the count does not change afterwards.
	/// </summary>
	public BELVONIASoundGroup(string pName, int pChannels, Criterias criteria)
    {
		_name = pName;
		_criteria = criteria;
		for (int i = 0; i < pChannels; i++)
		{
			_channels.Add(new BELVONIASoundChannel(this));
		}
    }
	
	//
	// PUBLIC PROPERTIES
	//
	public string Name
	{
		get {return _name;}	
	}
	
	public List<BELVONIASoundChannel> Channels
	{
		get {return _channels;}	
	}
	
	public bool IsPaused
	{
		get { return _isPaused; }
		set
		{
			if (_isPaused != value)
			{
				_isPaused = value;
				foreach (BELVONIASoundChannel channel in _channels)
				{
					channel.IsPaused = value;					
				}
			}
		}
	}

	public bool IsMuted
	{
		get { return _isMuted; }
		set
		{
			if (_isMuted != value)
			{
				_isMuted = value;
				foreach (BELVONIASoundChannel channel in _channels)
				{
					channel.IsMuted = value;					
				}
			}
		}
	}
	
	//
	// PUBLIC METHODS
	//
    public BELVONIASoundChannel PlaySound(string pLocation, BELVONIASoundChannel.Priorities pPriority, 
										BELVONIASoundChannel.OnPlaybackCompleteDelegate pCallback)
    {
		List<string> locations = new List<string>();
		locations.Add(pLocation);
		return PlaySoundList(locations, pPriority, pCallback);
	}

    public BELVONIASoundChannel PlaySoundList(List<string> pList, BELVONIASoundChannel.Priorities pPriority, 
											BELVONIASoundChannel.OnPlaybackCompleteDelegate pCallback)
    {
		return PlaySoundList(pList.ToArray(), pPriority, pCallback);
	}

    public BELVONIASoundChannel PlaySoundList(string[] pList, BELVONIASoundChannel.Priorities pPriority, 
											BELVONIASoundChannel.OnPlaybackCompleteDelegate pCallback)
    {
		// Stopping the chosen channel fires its pending callback before the new callback is set,
		// so the old listener still hears that its sound ended.
		BELVONIASoundChannel nextFreeChannel = GetNextSoundChannel(pPriority);
		if (nextFreeChannel != null)
		{
			// Force the current sound to stop so we can replace it with a 
			// sound that has a higher priority.
			if (pPriority == BELVONIASoundChannel.Priorities.StopAll)
				StopAllChannels();
			else
				nextFreeChannel.Stop();
			
			// Set after the stop because Stop resets the channel's priority to Low.
			nextFreeChannel.Priority = pPriority;
			nextFreeChannel.PlaySoundList(pList, pCallback);
			
			return nextFreeChannel;
		}
		else
		{
			// The length check keeps pList[0] from being read on an empty list.
			if (pList.Length > 0)
				Debug.Log("No Channel Avaidable to play Sound = " + pList[0]);
		}
		
		return null;
	}
    
    public void Step()
    {
		foreach (BELVONIASoundChannel currentChannel in _channels)
		{
			currentChannel.Step();
		}
	}

	public void StopAllChannels()
	{
		foreach (BELVONIASoundChannel currentChannel in _channels)
		{
			currentChannel.Stop();
		}
	}

	/// <summary>
	/// Idle channels are preferred in list order, and priorities are compared only when all
	/// channels are busy. Comparisons follow the enum order Low &lt; Normal &lt; Highest &lt;
	/// StopAll. StopAll returns the first channel whether or not it is busy.
	/// </summary>
	BELVONIASoundChannel GetNextSoundChannel(BELVONIASoundChannel.Priorities priority)
	{
		if (priority == BELVONIASoundChannel.Priorities.StopAll)
		{
			// All other sounds will be disabled supporting StopAll
			// Always use the 1st channel in the array to make this work
			return _channels[0];
		}
		else
		{
			foreach (BELVONIASoundChannel currentChannel in _channels)
			{
				if (!currentChannel.IsPlaying)
				{
					return currentChannel;
				}
			}
			
			foreach (BELVONIASoundChannel currentChannel in _channels)
			{
				if ((_criteria == Criterias.KeepOldChannelWithSamePriority && priority > currentChannel.Priority) ||
					(_criteria == Criterias.ReplaceOldChannelWithSamePriority && priority >= currentChannel.Priority))
				{
					// return this channel
					return currentChannel;
				}
			}
		}
		
		return null;
	}
	
	public void AdjustVolumeForAllChannels(float volumeValue)
	{
		foreach (BELVONIASoundChannel sfx in _channels)
		{
			sfx.AdjustVolume(volumeValue);
		}
	}
	
	/// <summary>
	/// Idle channels are left unpaused. A paused channel still holds its clip, so
	/// GetNextSoundChannel counts it as busy.
	/// </summary>
	public void PauseAllPlayingChannels()
	{
		foreach (BELVONIASoundChannel channel in _channels)
		{
			if (channel.IsPlaying)
				channel.IsPaused = true;
		}
	}
	
	public void ResumeAllChannels()
	{
		foreach (BELVONIASoundChannel channel in _channels)
		{
			channel.IsPaused = false;
		}
	}
}
