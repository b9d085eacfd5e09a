using UnityEngine;

/// <summary>
/// Sprite Definition
/// Defines how the rectangle is rendered
/// </summary>
public class BELVONIASpriteDefinition
{
	public Rect textureRect;
	
	public Vector2 size;
	
	public Vector3[] vertices;
	
	public int[] indices = new int[]{0, 3, 1, 2, 3, 0};
	
	public Vector2[] uvs;
	
	public Vector2 tessellation = new Vector2(1, 1);
}
