/*
 * Loads bitmap fonts through BELVONIAFontReader and caches them in a static dictionary keyed by
 * the text asset's name. Any caller that passes an asset with the same name gets the same
 * instance, until ReleaseFont or ReleaseAllFonts removes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BELVONIAFont 
{
	public Object bmFont;
	public Material material;
	public Texture texture;

	public bool dupeCaps;
	public bool flipTextureY;
	public float lineHeight;

	/// <summary>
	/// Glyph quad in world units, relative to the pen position: p0 is the top-left corner and p1
	/// the bottom-right, and uv0 and uv1 are the matching texture corners.
	/// </summary>
	public class BELVONIAFontChar
	{
	    public Vector3 p0;
	    public Vector3 p1;
	    public Vector3 uv0;
	    public Vector3 uv1;
	    public float advance;
	};

	public int targetHeight = 640;
	public float targetOrthoSize = 1.0f;
	public BELVONIAFontChar[] chars;

	public int numCharacters = 256;

	public class BELVONIAFontKerning
	{
		public int c0;
	    public int c1;
	    public float amount;		
	}

	public BELVONIAFontKerning[] kerning;

	public float largestWidth;
	
	private static Dictionary<string, BELVONIAFont> _fonts = new Dictionary<string, BELVONIAFont>();
	
	public static BELVONIAFont GetFontFromFontAsset(TextAsset fontAsset)
	{
		if(fontAsset)
		{
			if(_fonts.ContainsKey(fontAsset.name))
			{
				return _fonts[fontAsset.name];
			}
			else
			{
				// A null result is cached as well, so later lookups under that name return null
				// without loading again.
				BELVONIAFont font = BELVONIAFontReader.LoadFont(fontAsset);
				_fonts.Add(fontAsset.name, font);
				return font;
			}			
		}
		else
		{
			Debug.LogError("Error: Font asset is null");
			return null;
		}
	}
	
	public static void ReleaseAllFonts()
	{
		if(_fonts.Count > 0)
		{
			foreach(var pair in _fonts)
			{
				Debug.Log("releasing font = " + pair.Key);
			}
			
			_fonts.Clear();
			Resources.UnloadUnusedAssets();
		}
	}
	
	public static void ReleaseFont(BELVONIAFont font)
	{
		foreach(var pair in _fonts)
		{
			if(pair.Value == font)
			{
				// Leaving the loop right after Remove means the enumeration never continues over
				// the modified dictionary, which would throw.
				_fonts.Remove(pair.Key);
				Resources.UnloadUnusedAssets();
				break;
			}
		}		
	}
}
