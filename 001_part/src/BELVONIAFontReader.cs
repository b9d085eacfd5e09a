/*
 * Turns a text BMFont description into a BELVONIAFont. ParseBMFontText reads the common, char and
 * kerning lines into records in pixel units. LoadFont scales those records to world units, builds
 * a quad and UVs for each glyph in a table indexed by character code, and copies the kerning
 * pairs. The material must exist under Resources at materials/ plus the asset name; if it does
 * not, nothing is parsed and null is returned.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;

public class BELVONIAFontReader 
{
	private class IntChar
	{
		public int id;
		public int x,y;
		public int width;
		public int height;
		public int xoffset;
		public int yoffset;
		public int xadvance;
	}
	
	private class IntKerning
	{
		public int first;
	    public int second;
	    public int amount;
	}
	
	private class IntFontInfo
	{
		public int scaleW;
		public int scaleH;
		public int lineHeight;  // Common line height
		public List<IntChar> chars = new List<IntChar>();
        public List<IntKerning> kernings = new List<IntKerning>();		
	}

	public static BELVONIAFont LoadFont(TextAsset fontTextAsset)
	{	
		BELVONIAFont font = new BELVONIAFont();

		string path = "materials/" + fontTextAsset.name;
		font.material = (Material)Resources.Load(path);

		if(font.material != null)
		{
			var fntData = ParseBMFontText(fontTextAsset);

			if (fntData == null || fntData.chars.Count == 0)
				return null;

			float scaleW = (float)fntData.scaleW;
			float scaleH = (float)fntData.scaleH;

			float lineHeight = (float)fntData.lineHeight;

			// targetHeight pixels span twice targetOrthoSize units; with the defaults 640 and 1.0
			// this is 2/640 = 0.003125, so a 32 pixel line height becomes 0.1 units.
			float scaleVal = 2.0f * font.targetOrthoSize / (float)font.targetHeight;

			font.lineHeight = lineHeight * scaleVal;

			BELVONIAFont.BELVONIAFontChar[] chars = new BELVONIAFont.BELVONIAFontChar[font.numCharacters];
	        
			int minChar = 0x10000;
			int maxChar = 0;
			int charCount = 0;
			float largestWidth = 0;
			foreach(IntChar ch in fntData.chars)
			{
	            BELVONIAFont.BELVONIAFontChar fontChar = new BELVONIAFont.BELVONIAFontChar();

	            int id = ch.id;
	            int x = ch.x;
	            int y = ch.y;
	            int w = ch.width;
	            int h = ch.height;
	            int xoffset = ch.xoffset;
	            int yoffset = ch.yoffset;
	            int xadvance = ch.xadvance;

	            float p_x = (float)xoffset * scaleVal;
				// The glyph top sits lineHeight minus yoffset pixels above the bottom of the line
				// cell, and p1 extends right by the glyph width and down by its height.
				float p_y = ( lineHeight - yoffset ) * scaleVal;

				fontChar.p0 = new Vector3( p_x, p_y, 0.0f );
				fontChar.p1 = new Vector3( p_x + w * scaleVal, p_y - h * scaleVal, 0.0f);

				if(font.flipTextureY)
				{
					fontChar.uv0 = new Vector2( (float)x / scaleW, (float)y / scaleH );
					fontChar.uv1 = new Vector2( fontChar.uv0.x + (float)w / scaleW, fontChar.uv0.y + (float)h / scaleH );
				}
				else
				{
					// Without flipping, BMFont's top-down y becomes Unity's bottom-up v; for x=64
					// and w=32 on a page 256 wide, u runs from 0.25 to 0.375.
					fontChar.uv0 = new Vector2( (float)x / scaleW, 1.0f - (float)y / scaleH );
					fontChar.uv1 = new Vector2( fontChar.uv0.x + (float)w / scaleW, fontChar.uv0.y - (float)h / scaleH );
				}

				fontChar.advance = (float)xadvance * scaleVal;
				largestWidth = Mathf.Max( fontChar.advance, largestWidth );

				// Only codes below numCharacters fit the table, so glyphs with larger ids are
				// dropped, though their advance still counts toward largestWidth.
				if ( id < font.numCharacters ) 
				{
					maxChar = (id > maxChar) ? id : maxChar;
					minChar = (id < minChar) ? id : minChar;

	                chars[ id ] = fontChar;
	                charCount++;
	            }
			}

			if ( font.dupeCaps ) 
			{
	            // Uppercase and lowercase ASCII codes differ by 32, and whichever case is missing
	            // shares the other case's glyph object.
	            for ( int i = (int)'A'; i <= (int)'Z'; i++ ) 
				{
					int low = i + 32;
					if (chars[low] == null)
						chars[low] = chars[i];
					else if (chars[i] == null)
						chars[i] = chars[low];

	            }
	        }

			font.largestWidth = largestWidth;

			font.chars = new BELVONIAFont.BELVONIAFontChar[font.numCharacters];
	    
			// Codes with no glyph get an empty, all-zero entry, so a lookup of any code below
			// numCharacters never hits null, and such characters draw nothing and take no space.
			for( int i=0; i<font.numCharacters; i++) 
			{
	            font.chars[i] = chars[i];
	            if ( font.chars[i] == null )
	                font.chars[i] = new BELVONIAFont.BELVONIAFontChar();
			}

			font.kerning = new BELVONIAFont.BELVONIAFontKerning[fntData.kernings.Count];

			for ( int i = 0; i < font.kerning.Length; i++ ) 
			{
				BELVONIAFont.BELVONIAFontKerning kern = new BELVONIAFont.BELVONIAFontKerning();

	            kern.c0 = fntData.kernings[i].first;
	            kern.c1 = fntData.kernings[i].second;
	            // Kerning keeps the raw character codes, so pairs above numCharacters are kept
	            // even though their glyphs were dropped.
	            kern.amount = (float)fntData.kernings[i].amount * scaleVal;

	            font.kerning[i] = kern;
	        }            
	
			return font;
		}
		else
		{
			Debug.LogError("Error: font material not found at path = " + path);
			return null;
		}
	}
	
	private static IntFontInfo ParseBMFontText(TextAsset fontTextAsset)
	{
		IntFontInfo fontData = new IntFontInfo();
		
		// Each line is split on single spaces and handled according to its first token; any other
		// record type, such as info or page, is skipped.
		Stream stream = new MemoryStream(fontTextAsset.bytes);
		StreamReader txtStream = new StreamReader(stream);
		string line = txtStream.ReadLine();
		
		while (line != null)
		{
			string[] data = line.Split(new char[]{' '});
			
			if (data[0] == "common")
			{
				// A key missing from the line makes Int32.Parse throw, which stops the whole load.
				fontData.lineHeight = System.Int32.Parse( FindKeyValue( data, "lineHeight" ) );
				fontData.scaleW = System.Int32.Parse( FindKeyValue( data, "scaleW" ) );
				fontData.scaleH = System.Int32.Parse( FindKeyValue( data, "scaleH" ) );
				
				int pages = System.Int32.Parse( FindKeyValue( data, "pages" ) );
				
				// Glyph UVs are computed against a single page, so exports with several pages are
				// rejected with null.
				if ( pages != 1 ) 
				{
					Debug.LogError("Error: Only one page supported in font. Please change the setting and re-export.");
					return null;
				}
			}			
			else if (data[0] == "char")
			{
				IntChar ch = new IntChar();
				
				ch.id = System.Int32.Parse( FindKeyValue( data, "id" ) );
				ch.x = System.Int32.Parse( FindKeyValue( data, "x" ) );
				ch.y = System.Int32.Parse( FindKeyValue( data, "y" ) );
				ch.width = System.Int32.Parse( FindKeyValue( data, "width" ) );
				ch.height = System.Int32.Parse( FindKeyValue( data, "height" ) );
				ch.xoffset = System.Int32.Parse( FindKeyValue( data, "xoffset" ) );
				ch.yoffset = System.Int32.Parse( FindKeyValue( data, "yoffset" ) );
				ch.xadvance = System.Int32.Parse( FindKeyValue( data, "xadvance" ) );
				
				fontData.chars.Add(ch);
			}
			else if (data[0] == "kerning")
			{
				IntKerning kern = new IntKerning();
				
				kern.first = System.Int32.Parse( FindKeyValue( data, "first" ) );
				kern.second = System.Int32.Parse( FindKeyValue( data, "second" ) );
				kern.amount = System.Int32.Parse( FindKeyValue( data, "amount" ) );
				
				fontData.kernings.Add(kern);
			}
			
			line = txtStream.ReadLine();
		}

		txtStream.Close();
		
		return fontData;
	}
	
	
	/// <summary>
	/// Returns the text after key= from the first token that starts with it; a token that is
	/// exactly key= is not matched because it must be longer.
	/// </summary>
	private static string FindKeyValue(string[] tokens, string key)
	{
		string keyWithEquals = key + "=";
		
		for (int i = 0 ; i < tokens.Length ; ++i)
		{
			if (tokens[i].Length > keyWithEquals.Length && 
				tokens[i].Substring(0, keyWithEquals.Length) == keyWithEquals)
			{
				return tokens[i].Substring(keyWithEquals.Length);
			}
		}
		return string.Empty;
	}
}
