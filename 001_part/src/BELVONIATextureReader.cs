/*
 * Reads a binary texture description in this order: a version byte, the marker bytes F, P and T,
 * an int32 size, and a length-prefixed material name. Next come an int32 frame count and one
 * rectangle of four floats per frame, and each rectangle is added to the BELVONIATexture. The
 * material name passes through BELVONIALocalizer.LocalizeTexture and is loaded from Resources
 * under materials/.
 */
using UnityEngine;
using System.IO;

public class BELVONIATextureReader : MonoBehaviour 
{
	private const string TEXTURE_MATERIALS_PATH = "materials/";
	private const string TEXTURE_ATLAS_PATH = "atlas/";
	private const string DEFAULT_SPRITE_SHADER = "LordaNo/Sprite/Alpha Premultiplied CG";
	
	
	public static BELVONIATexture ReadTexture(TextAsset textureAsset)
	{
		BELVONIATexture texture = new BELVONIATexture();
		texture.textAsset = textureAsset;
						
		// The stream and the reader are both disposed when the inner ReadTexture returns, even if
		// it throws.
		using(MemoryStream stream = new MemoryStream(textureAsset.bytes))
		using(BinaryReader binaryReader = new BinaryReader(stream))
		ReadTexture(texture, binaryReader, textureAsset.name);
		
		return texture;
	}
	
	public static void ReadTexture(BELVONIATexture texture, BinaryReader binaryReader, string fileName)
	{
		byte version = binaryReader.ReadByte();
		version = (byte) (1 * version);
		
		byte F = binaryReader.ReadByte();
		byte P = binaryReader.ReadByte();
		byte T = binaryReader.ReadByte();
		
		if(F == 'F' && P == 'P' && T == 'T')
		{
			int textureSize = binaryReader.ReadInt32();
			textureSize = 1 * textureSize;
			
			string materialName = binaryReader.ReadString();
			materialName = BELVONIALocalizer.LocalizeTexture(materialName);
			
			string path = TEXTURE_MATERIALS_PATH + materialName;
			texture.material = (Material) Resources.Load(path);
			
			// Frames are read only when the material and its main texture both exist; otherwise an
			// error is logged, and the texture keeps no rectangles and may keep a null material.
			if(texture.material)
			{
				if(texture.material.mainTexture)
				{
					int numberOfFrames = binaryReader.ReadInt32();
				
					for(int i = 0; i < numberOfFrames; i++)
					{
						ReadFrame(texture, binaryReader);
					}
				}
				else
				{
					Debug.LogError("Error: Material at path = "+ path + " do not have an assigned texture");
				}					
			}
			else
			{
				Debug.LogError("Error: Material not found at path = "+ path);
			}				
		}		
		else
		{
			Debug.LogError("Error: The file = " + fileName + " does not contains the correct BELVONIA Texture format");
		}
	}
	
	public static void ReadFrame(BELVONIATexture texture, BinaryReader binaryReader)
	{
		float x = binaryReader.ReadSingle();
		float y = binaryReader.ReadSingle();
		float w = binaryReader.ReadSingle();
		float h = binaryReader.ReadSingle();
		texture.AddRectangle(new Rect(x,y,w,h));		
	}
}
