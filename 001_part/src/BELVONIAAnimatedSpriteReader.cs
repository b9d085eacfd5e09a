/*
 * Parses a binary animation asset into a BELVONIAAnimatedSprite. After a four-byte header it reads
 * a name, labels, frame actions, sounds and layers; each layer becomes a timeline of keyframes
 * bound to an existing or newly made child. Animation layers load another asset by Resources path,
 * so loading recurses through nested sprites. Once parsing ends, sounds may be preloaded and layer
 * depths are laid out from the sprite's own z. Strings are fixed-width byte fields, and numbers
 * are read by BinaryReader in little-endian order.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class BELVONIAAnimatedSpriteReader
{
	/// <summary>
	/// Depth step added after each layer by UpdateLayersZs.
	/// </summary>
	public const float OBJECT_Z_OFFSET = 0.005f;
	
	public BELVONIAAnimatedSpriteReader ()
	{
	}
	
	public enum LayerTypes
	{
		Sprite,
		Animation
	}
	
	private static void LoadAnimatedSprite(BELVONIAAnimatedSprite animatedSprite, string animatedSpritePath)
	{
		// Resources.Load takes a path relative to a Resources folder; a missing asset is logged
		// and the sprite is left unloaded.
		TextAsset asset = (TextAsset)Resources.Load(animatedSpritePath);
		if(asset)
		{
			LoadAnimatedSprite(animatedSprite, asset);
		}
		else
		{
			Debug.LogError("Error: Animated sprite binary was not found at path = " + animatedSpritePath);
		}
	}

	public static void LoadAnimatedSprite(BELVONIAAnimatedSprite animatedSprite, TextAsset textAssetBinary)
	{
		using(MemoryStream memoryStream = new MemoryStream(textAssetBinary.bytes))
		{
			using(BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				LoadAnimatedSprite(animatedSprite, binaryReader, textAssetBinary.name);
			}
		}
		
		// Preloading runs only when the sprite asks for it and a sound manager instance exists.
		if(animatedSprite.preloadSounds && BELVONIASoundManager.Instance)
		{
			foreach(KeyValuePair<int, string> aux in animatedSprite.Sounds)
			{
				Debug.Log("Preloading sound = " + aux.Value);
				BELVONIASoundManager.LoadAudioClip(aux.Value);
			}
		}
		
		// Depth layout runs after each load, nested loads included, starting from this sprite's
		// current z.
		UpdateLayersZs(animatedSprite, animatedSprite.transform.position.z);
	}
	
	private static float UpdateLayersZs(BELVONIAAnimatedSprite animatedSprite, float z)
	{
		// Walks timelines in dictionary enumeration order with a running z, and moves only objects
		// whose z equals the compared constant. A nested sprite continues the count and returns
		// where it stopped, then each layer adds OBJECT_Z_OFFSET. With a start z of 0 and layers
		// A, B (nested, two layers) and C: A gets 0, B and its first layer get 0.005, its second
		// layer 0.010, and C 0.020.
		foreach(KeyValuePair<string, BELVONIAAnimatedObjectTimeline> aux in animatedSprite.Timelines)
		{
			if(aux.Value.AnimatedObject.transform.position.z == -1.1234567f)
			{
				Vector3 position = aux.Value.AnimatedObject.transform.position;
				position.z = z;
				aux.Value.AnimatedObject.transform.position = position;
			}
			
			BELVONIAAnimatedSprite childAnimatedSprite = aux.Value.AnimatedObject as BELVONIAAnimatedSprite;
			if(childAnimatedSprite)
			{
				z = UpdateLayersZs(childAnimatedSprite, z);
			}
			
			z += BELVONIAAnimatedSpriteReader.OBJECT_Z_OFFSET;
		}
		
		return z;
	}
	
	private static void LoadAnimatedSprite(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader, string fileName)
	{
		// Header: one version byte followed by three bytes that must match the constants below;
		// otherwise nothing is read into the sprite and an error is logged.
		byte version = binaryReader.ReadByte();
		version *= 1;
		byte F = binaryReader.ReadByte();
		byte P = binaryReader.ReadByte();
		byte A = binaryReader.ReadByte();
		
		if(F == 0x46 && P == 0x50 && A == 0x41)
		{
			// Body order: total frame count, 64-byte name, then counted blocks of labels, actions,
			// sounds and layers, each count being an Int32 read just before its block.
			int totalFrames = binaryReader.ReadInt32();
			totalFrames *= 1;
			
			string name = GetStringFromBytes(binaryReader, 64);
			// The name from the file replaces the GameObject's name, so callers that need another
			// name must set it afterwards.
			animatedSprite.name = name;
			
			int totalLabels = binaryReader.ReadInt32();
			for(int i = 0; i < totalLabels; i++)
			{
				LoadLabel(animatedSprite, binaryReader);
			}
			
			int totalActions = binaryReader.ReadInt32();
			for(int i = 0; i < totalActions; i++)
			{
				LoadAction(animatedSprite, binaryReader);
			}
			
			int totalSounds = binaryReader.ReadInt32();
			for(int i = 0; i < totalSounds; i++)
			{
				LoadSound(animatedSprite, binaryReader);
			}

			int totalLayers = binaryReader.ReadInt32();
			
			for(int i = 0; i < totalLayers; i++)
			{
				LoadLayer(animatedSprite, binaryReader);
			}
			
			// Playback starts at frame 0 once all layers are added.
			animatedSprite.GotoAndPlay(0);
		}
		else
		{
			Debug.LogError("Error: The file = " + fileName + " does not contains the correct Sample Animation format.");
		}
	}
	
	private static string GetStringFromBytes(BinaryReader binaryReader, int length)
	{	
		UTF8Encoding utf8 = new UTF8Encoding();
		byte[] nameBytes = binaryReader.ReadBytes(length);
		// Decodes the fixed-width field as UTF-8 and strips every NUL character, not only trailing
		// padding.
		return utf8.GetString(nameBytes).Replace("\0", string.Empty);
	}
	
	private static void LoadLabel(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader)
	{
		string label = GetStringFromBytes(binaryReader, 64);
		int labelFrame = binaryReader.ReadInt32();
			
		// Dictionary.Add throws on a repeated label, which aborts the rest of the load.
		animatedSprite.Labels.Add(label, labelFrame);
	}
	
	private static void LoadAction(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader)
	{
		int actionFrame = binaryReader.ReadInt32();
		int actionType = binaryReader.ReadInt32();
		int goToFrame = binaryReader.ReadInt32();
		
		// The Int32 is cast to the enum without a range check; a second action on the same frame
		// makes Add throw.
		BELVONIAKeyFrameAction.ActionTypes type = (BELVONIAKeyFrameAction.ActionTypes)actionType;
		animatedSprite.Actions.Add(actionFrame, new BELVONIAKeyFrameAction(type, goToFrame));
	}
	
	private static void LoadSound(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader)
	{
		int soundFrame = binaryReader.ReadInt32();
		string soundPath = GetStringFromBytes(binaryReader, 256);
		
		// A second sound on the same frame is skipped, keeping the first.
		if(!animatedSprite.Sounds.ContainsKey(soundFrame))
		{
			animatedSprite.Sounds.Add(soundFrame, soundPath);
		}
	}
	
	private static void LoadLayer(BELVONIAAnimatedSprite animatedSprite, BinaryReader binaryReader)
	{
		// Layer record: 64-byte child name, 256-byte item path (a texture for sprites, an asset
		// for animations), Int32 layer type, then a keyframe count and that many keyframes.
		string layerName = GetStringFromBytes(binaryReader, 64);
		string itemName = GetStringFromBytes(binaryReader, 256);
		int iType = binaryReader.ReadInt32();
		
		LayerTypes layerType = (LayerTypes)iType;
		
		BELVONIAAnimatedObject layerAnimatedObject = GetChildAnimatedObject(layerType, layerName, itemName, animatedSprite);
		BELVONIAAnimatedObjectTimeline spriteTimeline = new BELVONIAAnimatedObjectTimeline(layerAnimatedObject);
		
		int totalKeyframes = binaryReader.ReadInt32();
		
		for(int j = 0; j < totalKeyframes; j++)
		{
			LoadKeyFrame(spriteTimeline, binaryReader, layerType, itemName);
		}
		
		// AddTimeline reparents the child and extends the sprite's total frame count.
		animatedSprite.AddTimeline(spriteTimeline);
	}
	
	private static BELVONIAAnimatedObject FindChildAnimatedObject(string name, BELVONIAAnimatedSprite parentAnimatedSprite)
	{
		// Returns null when no child has that name or the child lacks the component.
		Transform childTransform = parentAnimatedSprite.transform.Find(name);
		
		if(childTransform)
		{
			return childTransform.GetComponent<BELVONIAAnimatedObject>();
		}
		
		return null;
	}
	
	private static BELVONIAAnimatedObject GetChildAnimatedObject(LayerTypes type, string name, string itemName, BELVONIAAnimatedSprite parentAnimatedSprite)
	{
		BELVONIAAnimatedObject animatedObject = FindChildAnimatedObject(name, parentAnimatedSprite);
		
		switch (type)
		{
			// Sprite layers reuse an existing child as is; only a newly created child gets its
			// texture from the item path.
			case LayerTypes.Sprite:
				if(!animatedObject){
					BELVONIASprite child = FPLUIUtils.GetNewBELVONIASprite();
					child.name = name;
					child.Texture = BELVONIATexture.GetTextureFromPath(itemName);
					animatedObject = child;
				}
				break;
			
			case LayerTypes.Animation:
				// Animation layers always load from the item path, even into an existing child;
				// the name is set after loading because loading overwrites it with the file's
				// name.
				if(animatedObject)
				{
					BELVONIAAnimatedSprite aux = animatedObject as BELVONIAAnimatedSprite;
					LoadAnimatedSprite(aux, itemName);
					aux.name = name;
				}
				else
				{
					BELVONIAAnimatedSprite newAnimatedSprite = FPLUIUtils.GetNewBELVONIAAnimatedSprite();
					LoadAnimatedSprite(newAnimatedSprite, itemName);
					newAnimatedSprite.name = name;
					animatedObject = newAnimatedSprite;
				}
				break;
		}
		
		return animatedObject;
	}
	
	private static void LoadKeyFrame(BELVONIAAnimatedObjectTimeline spriteTimeline, BinaryReader binaryReader, LayerTypes layerType, string itemName)
	{
		// Keyframe record, in order: frame, texture index, tween flag and ease flag (Int32 each),
		// then two Bézier control points, Int32 length, colour as A, R, G, B, position, scale,
		// rotation and pivot (Single each).
		int keyFrameFrame = binaryReader.ReadInt32();
		int keyFrameIndex = binaryReader.ReadInt32();
		int keyFrameTween = binaryReader.ReadInt32();
		int keyFrameEase = binaryReader.ReadInt32();
		
		float keyFrameBezierP1X = binaryReader.ReadSingle();
		float keyFrameBezierP1Y = binaryReader.ReadSingle();
		float keyFrameBezierP2X = binaryReader.ReadSingle();
		float keyFrameBezierP2Y = binaryReader.ReadSingle();
		
		int keyFrameLength = binaryReader.ReadInt32();
		
		float colorA = binaryReader.ReadSingle();
		float colorR = binaryReader.ReadSingle();
		float colorG = binaryReader.ReadSingle();
		float colorB = binaryReader.ReadSingle();
		
		float keyFrameX = binaryReader.ReadSingle();
		float keyFrameY = binaryReader.ReadSingle();
		
		float keyFrameSX = binaryReader.ReadSingle();
		float keyFrameSY = binaryReader.ReadSingle();
		float keyFrameR = binaryReader.ReadSingle();
		
		float pivotX = binaryReader.ReadSingle();
		float pivotY = binaryReader.ReadSingle();
		
		// The file's y is negated before the screen-to-world conversion.
		Vector2 position = FPLUIUtils.ScreenPositionToWorldPosition(new Vector2(keyFrameX, -keyFrameY));
		Vector2 scale = new Vector2(keyFrameSX, keyFrameSY);
		// Colour is stored alpha first, but Color takes red, green, blue, alpha.
		Color color = new Color(colorR, colorG, colorB, colorA);
		
		Vector2 pivot = new Vector2(pivotX, pivotY);
		
		Vector2 bezierP1 = new Vector2(keyFrameBezierP1X, keyFrameBezierP1Y);
		Vector2 bezierP2 = new Vector2(keyFrameBezierP2X, keyFrameBezierP2Y);
		
		// Only the value 1 turns ease and tween on; any other value means off. A repeated frame
		// number makes the keyframe Add throw.
		BELVONIATransformData transformData = new BELVONIATransformData(position, scale, keyFrameR, color, keyFrameEase == 1, bezierP1, bezierP2, pivot);
		spriteTimeline.Keyframes.Add(keyFrameFrame, new BELVONIAKeyFrame(keyFrameFrame, keyFrameLength, keyFrameTween == 1, keyFrameIndex, transformData));
	}
}
