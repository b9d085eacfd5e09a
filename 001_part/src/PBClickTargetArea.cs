/*
 * Describes one clickable rectangle on a message image and the action it triggers: closing the
 * message or opening a URL. It can be binary-serialized. The Rect and Vector3 fields are skipped,
 * so the bounds are kept as an "x,y,width,height" string and the image size as two floats, and
 * both are rebuilt after deserialization. UpdateBoundsRelativeToRect maps the bounds from image
 * pixels onto the rectangle where the image is drawn.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization;

[Serializable]
public class PBClickTargetArea
{
	public enum PBClickAreaAction
	{
		UNKNOWN = 0,
		CLOSE = 1,
		URL = 2
	}
	
	/// <summary>
	/// Used when the action string is neither CLOSE, "appstore" nor "url" but parsing it as a URL
	/// fails. Otherwise the action string itself is the URL.
	/// </summary>
	private const string DEFAULT_URL = "http://www.facebook.com/PolarBowlerGame?fref=ts";
	
	[NonSerialized()]
	Rect _clickAreaBounds;
	
	string _boundsString;
	
	PBClickAreaAction _action;
	
	[NonSerialized()]
	Vector3 _baseImageSize;
	
	float _baseImageSizeWidth;
	float _baseImageSizeHeight;
	
	bool _active;
	
	string _actionURL = null;

	public PBClickTargetArea(Rect bounds, string boundsString , PBClickAreaAction action )
	{
		_clickAreaBounds = bounds;
		_boundsString = boundsString;
		_action = action;
	}
	
	public PBClickTargetArea(Rect bounds, string boundsString , PBClickAreaAction action, string url )
	{
		_clickAreaBounds = bounds;
		_boundsString = boundsString;
		_action = action;
		_actionURL = url;
	}
					
	public PBClickAreaAction Action {
		get { return _action; }
	}
	
	public Rect ClickAreaBounds {	
		get { return _clickAreaBounds; }
	}
	
	public string BoundsString {	
		get { return _boundsString; }
	}
		
	/// <summary>
	/// The setter copies x and y into the serializable floats, which the deserialization callback
	/// uses to rebuild this vector.
	/// </summary>
	public Vector3 BaseImageSize {
		get { return _baseImageSize; }
		set 
		{ 
			_baseImageSize = value;
			_baseImageSizeWidth = value.x;
			_baseImageSizeHeight = value.y;
		}
	}
		
	public bool IsActive {
		get { return _active; }
		set { _active = value; }
	}
	
	public string ActionURL {
		get { return _actionURL; }
	}
			
	/// <summary>
	/// Only a null string gives UNKNOWN. Any string other than the exact "CLOSE" is treated as a
	/// URL action.
	/// </summary>
	public static PBClickAreaAction GetActionFromString(string actionString)
	{
		PBClickAreaAction action = PBClickAreaAction.UNKNOWN;
		if( !( actionString == null ))
		{
			switch( actionString )
			{
				case "CLOSE":
					action = PBClickAreaAction.CLOSE;
				break;
				
				default:
					action = PBClickAreaAction.URL;
				break;	
			}			
		}		
		return action;
	}	
	
	/// <summary>
	/// Returns null and logs the error if any coordinate is missing or fails to parse. Width and
	/// height must be whole numbers, so "12.5" fails, while x and y may be decimal.
	/// </summary>
	public static PBClickTargetArea CreateFromHashTable(Hashtable table)
	{
		PBClickTargetArea clickArea = null;		
		try 
		{
			object x = table["x"];
			object y = table["y"];
			object width = table["width"];
			object height = table["height"];
			string action = table["action"] as string;
			
			Vector3 origin = new Vector3(float.Parse(x.ToString()), float.Parse(y.ToString()), 0f);
			Vector3 extent = new Vector3( int.Parse(width.ToString()), int.Parse(height.ToString()), 1f);
			Rect bounds = new Rect(origin.x, origin.y, extent.x , extent.y );
			PBClickAreaAction actionValue = GetActionFromString(action);			

			// Keeps the source text so the bounds can be rebuilt after deserialization.
			string boundsString = x.ToString() + "," + y.ToString() + "," + width.ToString() + "," + height.ToString();
						
			if( actionValue == PBClickAreaAction.URL )
			{
				string actionURL = DEFAULT_URL;
				
				// A URL action is never produced from a null string, so ToLower is safe here. For
				// "appstore" or "url" the link comes from "data".
				if ( action.ToLower().Equals("appstore") || 
					 action.ToLower().Equals("url")	)
				{
					actionURL = table["data"] as string;			
				}
				else 
				{
					actionURL = action;
				}
				
				clickArea = new PBClickTargetArea(bounds, boundsString, actionValue, actionURL);
			}
			else
			{
				clickArea = new PBClickTargetArea(bounds, boundsString, actionValue);	
			}
			
		}
		catch(Exception e)
		{
			Debug.LogError("Unexpected format in hash table: " + e.ToString());
		}
		
		return clickArea;
	}
	
	/// <summary>
	/// BaseImageSize must be set first. The stored bounds measure y from the top of the image, and
	/// the new bounds measure it from the bottom inside parentRect. Example: image 200x100, parent
	/// (10,20,400,200), bounds (20,30,40,10). Both scale factors are 0.5, the flipped y is
	/// 100-30-10=60, and the result is (50,140,80,20). The result replaces the stored bounds, so
	/// each call rescales the previous result.
	/// </summary>
	public void UpdateBoundsRelativeToRect(Rect parentRect)
	{
		
		float widthScaleFactor = _baseImageSize.x/parentRect.width;
		float heightScaleFactor = _baseImageSize.y/parentRect.height;
		
		float flippedBoundingOriginY = _baseImageSize.y - _clickAreaBounds.y;
		float flippedOriginY = flippedBoundingOriginY - _clickAreaBounds.height; 
		
		Rect newBounds= new Rect( parentRect.x + (_clickAreaBounds.x)/ widthScaleFactor,
							  	  parentRect.y + (flippedOriginY)/ heightScaleFactor,
							  	  (_clickAreaBounds.width) /widthScaleFactor,
							  	  (_clickAreaBounds.height) /heightScaleFactor);
		
		_clickAreaBounds= newBounds;
	}
	
	[OnDeserializedAttribute()]
	private void OnClickTargetAreaDeserialized(StreamingContext context)
	{
		string[] bounds = _boundsString.Split(',');
		// A bounds string without exactly four parts leaves the bounds at their default.
		if( bounds.Length == 4 )
		{
			string x = bounds[0];
			string y = bounds[1];
			string width = bounds[2];
			string height = bounds[3];
				
			Vector3 origin = new Vector3(float.Parse(x), float.Parse(y), 0f);
			Vector3 extent = new Vector3( int.Parse(width), int.Parse(height), 1f);
			Rect bound = new Rect(origin.x, origin.y, extent.x , extent.y );
			
			_clickAreaBounds = bound;			
		}
		_baseImageSize = new Vector3(_baseImageSizeWidth,_baseImageSizeHeight,1);		
	} 
	
	public override string ToString ()
	{
		return string.Format ("[PBClickTargetArea: Action={0}, ClickAreaBounds={1}, BoundsString={2}, BaseImageSize={3}, IsActive={4}, ActionURL={5}]", Action, ClickAreaBounds, BoundsString, BaseImageSize, IsActive, ActionURL);
	}
}
