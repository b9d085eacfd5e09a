/*
 * Plays a flipbook animation over a sprite sheet. From time since level load and fps it picks a
 * cell between tileFrom and tileTo, then moves the material's texture offset to that cell, writing
 * only when the cell changes.
 */
using UnityEngine;

public class AnimatedTile : MonoBehaviour
{
	public int textureWidth = 1;
	public int textureHeight = 1;
	public int tileFrom = 0;
	public int tileTo = 4;
	public int fps = 10;
	public string textureToMove = "_MainTex";
	public bool verticalPath;
	private int _lastIndex = -1 ;
	private Vector2 _size ;
	private Renderer _myRenderer ;
	
	void Start ()
	{
		_size = new Vector2( 1.0f / textureWidth, 1.0f / textureHeight );
		_myRenderer = renderer;
		if ( _myRenderer == null )
		{
			enabled = false;
		}
	}
	
	void Update ()
	{
		// Example on a 2x2 sheet with tileFrom 1, tileTo 2 and fps 10: at 0.35 s, floor(3.5) = 3
		// and 3 % 4 = 3, then 1 + 3 % 2 = 2.
		int _index = ( int ) (Time.timeSinceLevelLoad * fps) % ( textureWidth*textureHeight );
		_index = tileFrom + ( _index % (tileTo + 1 -tileFrom));

		if ( _index != _lastIndex )
		{

			int _u, _v;
			if (verticalPath)
			{
				_u = _index / textureHeight;
				_v = _index % textureHeight;
			}
			else
			{
				_u = _index % textureWidth;
				_v = _index / textureWidth;
			}
			
			// Rows count from the top of the texture, so the row offset is subtracted from 1 -
			// size.y. For cell 2 on the 2x2 sheet, u = 0 and v = 1, giving offset (0, 0), the
			// bottom-left cell.
			Vector2 _offset = new Vector2(_u*_size.x, 1-_size.y-_v*_size.y);

			if ( _myRenderer.material.HasProperty( textureToMove ) )
			{
				_myRenderer.material.SetTextureOffset( textureToMove, _offset );
			}
			_lastIndex = _index;
		}
	}
}
