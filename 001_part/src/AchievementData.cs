/*
 * Holds one achievement's id, name, description, icon id, progress, points and reported flag, and
 * converts it to and from a BELVONIATag named "Achievement". Progress and Points go through
 * setters that reject out-of-range values: the old value is kept and a message is logged only in
 * debug builds. CreateWithTag builds a record from a tag through the two-argument constructor and
 * then those setters. Completed reports whether progress has reached the top of its range.
 */
using System;
using UnityEngine;

public class AchievementData 
{
	/// <summary>
	/// Progress is kept within 0 to 100 by the Progress setter, and Completed compares against this
	/// upper bound.
	/// </summary>
	private const int MAX_ACHIEVEMENT_PROGRESS = 100;
	private const int MIN_ACHIEVEMENT_PROGRESS = 0;
	
	private string id;
	private string name;
	private string description;
	private string iconId;
	private int progress;
	private int points;
	private bool reported;
	
	/// <summary>
	/// Creates a new instance with a copy of all the properties of the original attribute
	/// </summary>
	/// <param name="original">Original.</param>
	public AchievementData (AchievementData original)
	{
		this.id = original.id;
		this.name = original.name;
		this.iconId = original.iconId;
		this.description = original.description;
		this.progress = original.progress;
		this.reported = original.reported;
		this.points = original.points;
	}

	public AchievementData ()
	{
		// SetDefaults leaves points untouched, so they stay at the int default of 0.
		SetDefaults ();
	}

	public AchievementData(string theName)
	{
		SetDefaults ();
		name = theName;
	}

	public AchievementData(string theId, string theName)
	{
		SetDefaults ();
		id = theId;
		name = theName;
	}

	public string Id { 
		get {
			return id; 
		} 
		set {
			id = value; 
		}
	}
	
	public string Name { 
		get {
			return name; 
		} 
		set {
			name = value; 
		}
	}
	
	public string Description { 
		get {
			return description; 
		} 
		set {
			description = value; 
		}
	}

	public string IconId { 
		get {
			return iconId; 
		} 
		set {
			iconId = value; 
		}
	}

	public int Progress { 
		get {
			return progress; 
		} 
		set {
			// Values outside the range are dropped, not clamped: setting 120 when progress is 40
			// leaves it at 40.
			if(value >= MIN_ACHIEVEMENT_PROGRESS && value <= MAX_ACHIEVEMENT_PROGRESS)
			{
				progress = value;
			}
			else if(Debug.isDebugBuild)
			{
				Debug.Log ( "Invalid value of " + value + " reported as progress of the achievement " + Name );
			}
		}
	}

	public int Points { 
		get {
			return points; 
		} 
		set {
			// Negative points are ignored the same way; zero is accepted.
			if(value < 0)
			{
				if(Debug.isDebugBuild)
				{
					Debug.Log ( "Invalid value of " + value + " reported as achievement points " + Name );
				}
			}
			else
			{
				points = value;
			}
		}
	}

	public bool Reported { 
		get {
			return reported; 
		} 
		set {
			reported = value; 
		}
	}

	private void SetDefaults ()
	{
		id = string.Empty;
		name = string.Empty;
		description = string.Empty;
		iconId =  string.Empty;
		progress = MIN_ACHIEVEMENT_PROGRESS;
		reported = false;
	}
	
	public BELVONIATag ConvertToTag()
	{
		BELVONIATag result = new BELVONIATag("Achievement");
		result.Attributes["id"] = id;
		result.Attributes["name"] = name;
		// Description is written only when non-empty, and CreateWithTag reads a missing
		// description back as an empty string, so it survives a round trip.
		if (!string.IsNullOrEmpty(description))
		{
			result.Attributes["description"] = description;
		}
		result.Attributes["iconId"] = iconId;
		result.Attributes["reported"] = reported ? "true" : "false";
		result.Attributes["progress"] = progress.ToString();
		result.Attributes["points"] = points.ToString();
		return result;
	}
	
	public static AchievementData CreateWithTag(BELVONIATag tag)
	{
		AchievementData result = null;
		if (tag != null)
		{
			// A tag with no "id" attribute gives the id "invalid", while a missing name,
			// description or icon id becomes empty.
			string id = tag.Attributes.ContainsKey("id") ? tag.GetStringAttribute("id") : "invalid";
			string name = tag.Attributes.ContainsKey("name") ? tag.GetStringAttribute("name") : string.Empty;
			string description = tag.Attributes.ContainsKey("description") ? tag.GetStringAttribute("description") : string.Empty;
			string iconId = tag.Attributes.ContainsKey("iconId") ? tag.GetStringAttribute("iconId") : string.Empty;
			int progress = tag.GetIntAttribute("progress");
			bool reported = tag.GetBoolAttribute("reported");
			int points = tag.GetIntAttribute("points");

			// Loaded values pass through the setters, so an invalid progress or points value in
			// the tag leaves the defaults in place.
			result = new AchievementData (id, name);
			result.Description = description;
			result.IconId = iconId;
			result.Progress = progress;
			result.Reported = reported;
			result.Points = points;
		}
		return result;
	}

	public bool Completed()
	{
		// Exact equality is enough, because the setter keeps progress at or below 100.
		return progress == MAX_ACHIEVEMENT_PROGRESS;
	}

	public override string ToString ()
	{
		return string.Format ("[AchievementData: Id={0}, Name={1}, Description={2}, IconId={3}, Progress={4}, Reported={5}]", Id, Name, Description, IconId, Progress, Reported);
	}
}
