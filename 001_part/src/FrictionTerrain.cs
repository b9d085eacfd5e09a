/*
 * Per-surface settings for a terrain object: a friction value, a surface type and several movement
 * and camera options set in the inspector. UpdateFriction can replace the inspector friction with
 * a value saved in PlayerPrefs under the debug key for the surface type.
 */
using UnityEngine;

public class FrictionTerrain : MonoBehaviour 
{
	public float friction;
	public TerrainType type;

	public int priority;

	public  bool isCustomFriction; // use this option to not udpate te friction

	public bool rotatePlayer = false;

	public bool allowStearing = true;

	public float cameraFieldOfView = 48;

	public enum TerrainType
	{
		PURE_ICE = 0,
		CRACKED_ICE = 1,
		SNOW = 2,
		DIRTY_SNOW = 3,
		SNOWY_ROCKS = 4
	}

	/// <summary>
	/// A surface keeps its inspector value when isCustomFriction is set or when no PlayerPrefs
	/// entry exists for its type. For example, a SNOW surface uses the float stored under SNOW_KEY
	/// only if that key is present.
	/// </summary>
	public void UpdateFriction() {
		if (!isCustomFriction) {
			switch (type) {
			case TerrainType.CRACKED_ICE:
				if( PlayerPrefs.HasKey(  DebugPanel.PREF_KEY.CRACKED_ICE_KEY.ToString() ) )
					friction = PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.CRACKED_ICE_KEY.ToString() );
				break;
			case TerrainType.DIRTY_SNOW:
				if( PlayerPrefs.HasKey(  DebugPanel.PREF_KEY.DIRTY_SNOW_KEY.ToString() ) )
					friction = PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.DIRTY_SNOW_KEY.ToString() );   
				break;
			case TerrainType.PURE_ICE:
				if( PlayerPrefs.HasKey(  DebugPanel.PREF_KEY.PURE_ICE_KEY.ToString() ) )
					friction = PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.PURE_ICE_KEY.ToString() );     
				break;
			case TerrainType.SNOW:
				if( PlayerPrefs.HasKey(  DebugPanel.PREF_KEY.SNOW_KEY.ToString() ) )
					friction = PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.SNOW_KEY.ToString() );
				break;
			case TerrainType.SNOWY_ROCKS:
				if( PlayerPrefs.HasKey(  DebugPanel.PREF_KEY.SNOWY_ROCKS_KEY.ToString() ) ) 
					friction = PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.SNOWY_ROCKS_KEY.ToString() );  
				break;
			}
		}
	}
}
