/*
 * Describes sprite sheets: each texture pairs a material with a list of rectangles, and each
 * rectangle becomes a quad mesh definition (vertices, UVs, triangle indices) through AddRectangle,
 * or a grid of quads through TessellateRectangle. The static getters cache textures by text-asset
 * name, or by material name plus "Material", so repeated requests return one shared instance. The
 * release methods drop cache entries and ask Unity to unload unused assets. Clone makes a new
 * wrapper around the same sprite list so a caller can swap the material per object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class BELVONIATexture 
{   
	public const float GLOBAL_SCALE = 1.4f;	
	
	/// <summary>
	/// Subtracted from each grid cell step in TessellateRectangle; at 0 the cells tile the
	/// rectangle exactly, edge to edge.
	/// </summary>
	private const float SPRITE_BORDER = 0f;
	/// <summary>
	/// Each tessellated cell has its own four vertices, so the index base advances by this much per
	/// cell.
	/// </summary>
	private const int VERTICES_PER_RECTANGLE = 4;
	
	public Material material;
	
	public TextAsset textAsset;
	
	public List<BELVONIASpriteDefinition> sprites = new List<BELVONIASpriteDefinition>();

	
	/// <summary>
	/// Process-wide cache; entries persist until one of the release methods removes them.
	/// </summary>
	private static Dictionary<string, BELVONIATexture> _textures = new Dictionary<string, BELVONIATexture>();
	
	#region Static methods
	
	/// <summary>
	/// The result is cached under the asset's name, not under this path.
	/// </summary>
	public static BELVONIATexture GetTextureFromPath(string texturePath)
	{
		//try to load the app's Texture asset
		TextAsset textureAsset = (TextAsset) Resources.Load(texturePath);
		if (textureAsset)
		{
			return BELVONIATexture.GetTextureFromTextAsset(textureAsset);			
		} 
		else 
		{
			Debug.LogError("Error: texture at path = "+texturePath+" was not found");
			return null;
		}
	}
	
	public static BELVONIATexture GetTextureFromTextAsset(TextAsset textureAsset)
	{
		if (textureAsset)
		{	
			// Keyed by asset name only, so two assets with the same name share one entry.
			if (_textures.ContainsKey(textureAsset.name))
			{
				return _textures[textureAsset.name];	
			}
			
			BELVONIATexture texture = BELVONIATextureReader.ReadTexture(textureAsset);
			_textures.Add(textureAsset.name, texture);
			
			return texture;
		}
		Debug.LogError("Error: Texture asset is null");
		return null;
	}
		
	public static BELVONIATexture GetTextureFromMaterial(Material textureMaterial)
	{
		if (textureMaterial)
		{	
			if (textureMaterial.mainTexture)
			{
				//NOTE: THIS IS A HACK, WE CREATE A FAKE SPRITE THAT CONTAINS THE WHOLE TEXTURE
				String key = textureMaterial.name+"Material";
				
				if (_textures.ContainsKey(key))
				{
					return _textures[key];
				} 
				
				// material is set before AddRectangle because AddRectangle reads
				// material.mainTexture for its UV math.
				BELVONIATexture texture = new BELVONIATexture();
				texture.material = textureMaterial;
				// One rectangle covering the whole texture, e.g. 512x256 gives Rect(0, 0, 512,
				// 256) and UVs spanning 0..1 on both axes.
				texture.AddRectangle(new Rect(0, 0, textureMaterial.mainTexture.width, textureMaterial.mainTexture.height));
				
				_textures.Add(key, texture);
				
				Debug.Log("adding texture "+key);
				return texture;
				
			} else 
			{
				Debug.LogError("Error: Texture material = "+textureMaterial.name+" does not contains an assigned texture");
				return null;
			}
		}
		Debug.LogError("Error: Texture material is null");
		return null;
	}
	#endregion
	
	#region RELEASER
	public static void ReleaseAllTextures()
	{
		// Unloading runs only when something was cached.
		if (_textures.Count > 0)
		{
			foreach (KeyValuePair<string, BELVONIATexture> pair in _textures)
    		{
        		Debug.Log("releasing texture = "+pair.Key);
    		}
			_textures.Clear();	
			Resources.UnloadUnusedAssets();
		}
	}
	
	public static void ReleaseTexture (BELVONIATexture texture)
	{	
		foreach (KeyValuePair<string, BELVONIATexture> pair in _textures)
    	{
        	// Compares by reference; only the first matching entry is removed.
        	if (pair.Value == texture)
			{
				Debug.Log("Releasing texture = "+pair.Key);
				_textures.Remove(pair.Key);
				Resources.UnloadUnusedAssets();
				// Leaving the loop right after Remove is required, since continuing to enumerate a
				// modified Dictionary throws InvalidOperationException.
				break;
			}
    	}
	}
	#endregion
		
	
	/// <summary>
	/// Requires material with a mainTexture to be set; the rect is in texture pixels with y
	/// measured from the top, and the quad is centred on the local origin.
	/// </summary>
	public void AddRectangle(Rect textureRect)
	{
		BELVONIASpriteDefinition sprite = new BELVONIASpriteDefinition();
		sprite.textureRect = textureRect;
		sprite.size = FPLUIUtils.ScreenPositionToWorldPosition(new Vector2(textureRect.width, textureRect.height));
		
		float halfWidth = sprite.size.x / 2;
		float halfHeight = sprite.size.y / 2;

		List<Vector3> vertices = new List<Vector3>();
		// Vertex order is bottom-left, bottom-right, top-left, top-right; the UVs and indices
		// below follow that order.
		vertices.Add(new Vector3(-halfWidth, -halfHeight, 0) );
		vertices.Add(new Vector3(halfWidth, -halfHeight, 0) );
		vertices.Add(new Vector3(-halfWidth, halfHeight, 0) );
		vertices.Add(new Vector3(halfWidth, halfHeight, 0) );
		sprite.vertices = vertices.ToArray();
		
		//	Calculate UV coords
		float textureWidth = material.mainTexture.width;
		float textureHeight = material.mainTexture.height;
			
		float x = textureRect.x;
		float y = textureRect.y;
		float w = textureRect.width;
		float h = textureRect.height;
		
		float minUV_X = x/textureWidth;
		float maxUV_X = (x + w)/textureWidth;
		// V is flipped because the rect's y counts from the top. Example: 256x256 texture, rect x
		// 64, y 0, w 64, h 128 gives U 0.25..0.5 and V 0.5..1, the top half.
		float minUV_Y = 1.0f - (h + y)/textureHeight;
		float maxUV_Y = 1.0f - y/textureHeight;
		
		List<Vector2> uvs = new List<Vector2>();
		uvs.Add(new Vector2(minUV_X, minUV_Y));
		uvs.Add(new Vector2(maxUV_X, minUV_Y));
		uvs.Add(new Vector2(minUV_X, maxUV_Y));
		uvs.Add(new Vector2(maxUV_X, maxUV_Y));
		sprite.uvs = uvs.ToArray();
		
		// Two triangles (0,3,1) and (2,3,0) cover the quad with the diagonal from bottom-left to
		// top-right.
		List<int> indices = new List<int>();
		indices.Add(0);
		indices.Add(3);
		indices.Add(1);
		
		indices.Add(2);
		indices.Add(3);
		indices.Add(0);
		sprite.indices = indices.ToArray();
		
		
		sprites.Add(sprite);
	}
	
	/// <summary>
	/// Rebuilds the sprite at index as rows by columns cells, each a separate quad with its own
	/// vertices and UVs. Example: rows 2, columns 3 gives 6 cells, 24 vertices and 36 indices. Zero
	/// rows or columns produces empty arrays; an out-of-range index throws.
	/// </summary>
	public void TessellateRectangle(int index, int rows, int columns)
	{
		BELVONIASpriteDefinition sprite = sprites[index];
		
		// tessellation stores (rows, columns) and starts at (1, 1), so an unchanged request does
		// nothing.
		if (sprite.tessellation.x != rows || sprite.tessellation.y != columns)
		{	
			sprite.tessellation = new Vector2(rows, columns);

			float halfWidth = sprite.size.x / 2;
			float halfHeight = sprite.size.y / 2;
			
			List<Vector3> vertices = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> indices = new List<int>();
			
			//	Calculate UV coords
			float textureWidth = material.mainTexture.width;
			float textureHeight = material.mainTexture.height;
				
			float x = sprite.textureRect.x;
			float y = sprite.textureRect.y;
			float w = sprite.textureRect.width;
			float h = sprite.textureRect.height;
			
			float minX = -halfWidth;
			float maxX = halfWidth;
			float minY = -halfHeight;
			float maxY = halfHeight;

			float minUV_X = x/textureWidth;
			float maxUV_X = (x + w)/textureWidth;
			float minUV_Y = 1.0f - (h + y)/textureHeight;
			float maxUV_Y = 1.0f - y/textureHeight;

			// Cell sizes are fractions of the rectangle, e.g. 3 columns gives 1/3, used as Lerp
			// factors for both positions and UVs.
			float subWidth = 1f / columns;
			float subHeight = 1f / rows;
			
			float xIni;
			float xEnd = 0;
			
			float yIni;
			float yEnd = 0;
			
			float uIniX;
			float uEndX = 0;
			
			float vIniY;
			float vEndY = 0;
			
			int pointer = 0;
			
			// Rows run from the bottom edge upward; within each row, columns run left to right.
			for (int i = 0; i < rows; ++i)
			{
				yIni = yEnd;
				yEnd += subHeight - SPRITE_BORDER;
				
				xEnd = 0;
				for (int j = 0; j < columns; ++j)
				{
					xIni = xEnd;
					xEnd += subWidth - SPRITE_BORDER;
					
					float x_start = Mathf.Lerp(minX, maxX,xIni);
					float x_end = Mathf.Lerp(minX, maxX, xEnd);
					
					// Despite the names, y_end is the cell's lower edge (from yIni) and y_start
					// its upper edge.
					float y_end = Mathf.Lerp(minY, maxY, yIni);
					float y_start = Mathf.Lerp(minY, maxY, yEnd);
					
					vertices.Add(new Vector3(x_start, y_end, 0) );
					vertices.Add(new Vector3(x_end, y_end, 0) );
					vertices.Add(new Vector3(x_start, y_start, 0) );
					vertices.Add(new Vector3(x_end, y_start, 0) );
					
		
					uIniX = Mathf.Lerp(minUV_X, maxUV_X, xIni);
					uEndX = Mathf.Lerp(minUV_X, maxUV_X, xEnd);
		
					vIniY = Mathf.Lerp(minUV_Y, maxUV_Y, yIni);
					vEndY = Mathf.Lerp(minUV_Y, maxUV_Y, yEnd);
					
					uvs.Add(new Vector2(uIniX, vIniY));
					uvs.Add(new Vector2(uEndX, vIniY));
					uvs.Add(new Vector2(uIniX, vEndY));
					uvs.Add(new Vector2(uEndX, vEndY));
				
					// Same triangle pattern as AddRectangle, offset by this cell's first vertex.
					indices.Add(pointer);
					indices.Add(pointer + 3);
					indices.Add(pointer + 1);
					
					indices.Add(pointer + 2);
					indices.Add(pointer + 3);
					indices.Add(pointer);
					pointer += VERTICES_PER_RECTANGLE;
				}
			}
			
			sprite.vertices = vertices.ToArray();
			sprite.uvs = uvs.ToArray();
			sprite.indices = indices.ToArray();
		}
	}
	
	/// <summary>
	/// The material can be replaced on the copy without affecting the original, but the sprites
	/// list is the same object, so tessellating through either changes both.
	/// </summary>
	public BELVONIATexture Clone()
	{
		BELVONIATexture t = new BELVONIATexture();
		t.material = this.material;
		t.textAsset = this.textAsset;
		t.sprites = this.sprites; 
		return t;
	}
}
