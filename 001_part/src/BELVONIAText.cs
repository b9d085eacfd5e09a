/*
 * Builds a mesh with one textured quad per character from a BELVONIAFont, and uses vertex colours
 * for a top-to-bottom gradient. Property setters rebuild through UpdateText, which places the
 * block with CalculateAnchor, writes vertices, UVs and triangles, and then calls UpdateColors.
 * When containerSprite has a texture, its world bounds give a maximum x, and glyphs that cross it
 * are either cut off, wrapped at the last space, or faded. Awake fetches the cached font, then
 * calls Init unless BELVONIALocalizer.LocalizeText returns true.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class BELVONIAText : MonoBehaviour
{
	public enum OverflowType
	{
		Clamp,
		NewLine,
		AlphaGradient,
		None
	}
	
	public char NEW_LINE_CHAR = '\n';
	public char SPACE_CHAR = ' ';
	private int VERTICES_PER_CHAR = 4;
	private int TRIANGLES_PER_CHAR = 6;

	public TextAsset fontTextAsset;
	private BELVONIAFont _font;
	public BELVONIAFont Font
	{
		get{ return _font; }
		set{ _font = value; UpdateText(); }
	}

	[SerializeField]
	private string _text = "Text";
	public string Text
	{
		get{ return _text; }

		set
		{
			if(_text != value)
			{

				// Recorded wrap points are indexes into the old string and would put breaks in the
				// wrong places in the new one.
				_newLineIndexes.Clear();
				_text = value;	
				
				UpdateText();
			}
		}
	}

	[SerializeField]
	private float _letterSpacing = 0;
	
	[SerializeField]
	private Color _color = BELVONIASprite.DEFAULT_SPRITE_COLOR;
	public Color Color
	{		
		get{ return _color; }
		set{ _color = value; UpdateColors(); }
	}
	
	[SerializeField]
	private Color _bottomColor = BELVONIASprite.DEFAULT_SPRITE_COLOR;
	public Color BottomColor
	{
		get{ return _bottomColor; }
		set{ _bottomColor = value; UpdateColors(); }
	}

	[SerializeField]
	private bool _useBottonColorGradient = false;
	public bool UseBottomColorGradient
	{
		get{ return _useBottonColorGradient; }
		set{ _useBottonColorGradient = value; UpdateColors(); }
	}

	[SerializeField]
	private TextAnchor _anchor = TextAnchor.MiddleCenter;
	public TextAnchor Anchor
	{
		set{ _anchor = value; UpdateText(); }
		get{ return _anchor; }
	}

	[SerializeField]
	private bool _kerning = false;
	public bool Kerning
	{
		set { _kerning = value; UpdateText(); }
		get { return _kerning; }
	}

	public BELVONIASprite containerSprite;

	[SerializeField]
	private float _textOverflowOffset = 0.02f;
	
	[SerializeField]
	private OverflowType _overflowType = OverflowType.Clamp;
	
	private Vector3[] _vertices;
	private Vector2[] _uvs;
	private Color[] _colors = new Color[0];
	private int[] _triangles;
	/// <summary>
	/// Character indexes, normally spaces, that are drawn as line breaks; only the NewLine overflow
	/// mode fills this list, and it is cleared when Text changes.
	/// </summary>
	private List<int> _newLineIndexes = new List<int>();

	Mesh _mesh;
	MeshFilter _meshFilter;
	MeshRenderer _meshRenderer;

	void Awake()
	{				
		_mesh = new Mesh();
		_meshFilter = GetComponent<MeshFilter>();
		_meshRenderer = GetComponent<MeshRenderer>();
		
		_meshRenderer.castShadows = false;
		_meshRenderer.receiveShadows = false;
		
		if(fontTextAsset)
		{
			_font = BELVONIAFont.GetFontFromFontAsset(fontTextAsset);
		}
		
		if(!BELVONIALocalizer.LocalizeText(this))
		{
			Init();
		}
	}

	/// <summary>
	/// Writes the backing fields directly so that no setter triggers a rebuild, then builds once
	/// through Init; nothing is drawn if no font is loaded.
	/// </summary>
	public void Init(string text, TextAnchor anchor, bool kerning, Vector3 position, Vector3 scale, Vector3 rotation, Color color, bool useBottomColorGradient, Color bottomColor)
	{
		_text = text;
		_anchor = anchor;
		_kerning = kerning;
		_color = color;
		_useBottonColorGradient = useBottomColorGradient;
		_bottomColor = bottomColor;		
		transform.localPosition = position;		
		transform.localScale = scale;
		transform.localRotation = Quaternion.Euler(rotation);
		Init();
	}

	void Init()
	{
		if (_font != null)
		{  
			UpdateText();
			
			_meshFilter.mesh = _mesh;		
			_meshRenderer.material = _font.material;
		}
	}

	public void UpdateText()
	{
		if (_font != null)
		{
			float maxX = GetMaxX();

			// The buffers cover every character, line breaks included; entries for skipped
			// characters stay zero and form degenerate triangles that draw nothing.
			_vertices = new Vector3[_text.Length*VERTICES_PER_CHAR];
			_uvs = new Vector2[_text.Length*VERTICES_PER_CHAR];
			_colors = new Color[_text.Length*VERTICES_PER_CHAR];
			_triangles = new int[_text.Length*TRIANGLES_PER_CHAR];

			Vector2 startPoint = CalculateAnchor(_text);

			float x = 0;
			float y = 0;

			int spaceCharIndex = 0;

			for (int v = 0; v < _text.Length; v++)
			{
				int character = _text[v];

				if(character < 0 || character >= _font.chars.Length)
					character = 0;

				BELVONIAFont.BELVONIAFontChar fontChar = _font.chars[character];	

				// A recorded wrap index turns that character, normally a space, into a line break
				// with no quad.
				if (character == (int)NEW_LINE_CHAR || _newLineIndexes.Contains(v))
				{
					x = 0;
					y -= _font.lineHeight;
					spaceCharIndex = 0;
				}
				else
				{
					if(character == (int)SPACE_CHAR)
					{
						spaceCharIndex = v;
					}

					// vertex0 is top-left, vertex2 top-right, vertex4 bottom-left and vertex6
					// bottom-right; only the bottom-right corner is tested against the container
					// edge.
					Vector3 vertex0 = new Vector3(startPoint.x + x + fontChar.p0.x, startPoint.y + y + fontChar.p0.y, 0);
					Vector3 vertex2 = new Vector3(startPoint.x + x + fontChar.p1.x, startPoint.y + y + fontChar.p0.y, 0);
					Vector3 vertex4 = new Vector3(startPoint.x + x + fontChar.p0.x, startPoint.y + y + fontChar.p1.y, 0);
					Vector3 vertex6 = new Vector3(startPoint.x + x + fontChar.p1.x, startPoint.y + y + fontChar.p1.y, 0);

					_vertices[v*VERTICES_PER_CHAR] = vertex0;
					_vertices[v*VERTICES_PER_CHAR+1] = vertex2;
					_vertices[v*VERTICES_PER_CHAR+2] = vertex4;
					_vertices[v*VERTICES_PER_CHAR+3] = vertex6;
					
					if(maxX != float.MaxValue)
					{
						Vector3 transformed = transform.TransformPoint(vertex6);
						
						if(transformed.x + _textOverflowOffset > maxX)
						{
							switch(_overflowType)
							{
								case OverflowType.AlphaGradient:
									break;
					
								case OverflowType.Clamp:
									// Setting v to the end stops the layout: this glyph gets
									// vertices but no triangles, and every later character keeps
									// zeroed entries.
									v = _text.Length;
									continue;
								
								case OverflowType.NewLine:									
									// Wrapping restarts the whole layout with the new break, so
									// anchoring counts the extra line. Each pass adds one break,
									// and a word with no earlier space on its line is left
									// overflowing.
									if(spaceCharIndex > 0)
									{
										_newLineIndexes.Add(spaceCharIndex);
										UpdateText();
										return;
									}									
									break;
								
								default:
									break;
							}
						}
					}
					
					_uvs[v*VERTICES_PER_CHAR] = new Vector2(fontChar.uv0.x, fontChar.uv0.y);
					_uvs[v*VERTICES_PER_CHAR+1] = new Vector2(fontChar.uv1.x, fontChar.uv0.y);
					_uvs[v*VERTICES_PER_CHAR+2] = new Vector2(fontChar.uv0.x, fontChar.uv1.y);
					_uvs[v*VERTICES_PER_CHAR+3] = new Vector2(fontChar.uv1.x, fontChar.uv1.y);

					x += fontChar.advance + _letterSpacing;

					// Two triangles per quad, 0-1-3 and 2-0-3, with vertices ordered top-left,
					// top-right, bottom-left, bottom-right.
					_triangles[v*TRIANGLES_PER_CHAR] = v*VERTICES_PER_CHAR;
					_triangles[v*TRIANGLES_PER_CHAR+1] = v*VERTICES_PER_CHAR+1;
					_triangles[v*TRIANGLES_PER_CHAR+2] = v*VERTICES_PER_CHAR+3;
					_triangles[v*TRIANGLES_PER_CHAR+3] = v*VERTICES_PER_CHAR+2;
					_triangles[v*TRIANGLES_PER_CHAR+4] = v*VERTICES_PER_CHAR;
					_triangles[v*TRIANGLES_PER_CHAR+5] = v*VERTICES_PER_CHAR+3;

					if(_kerning && v < (_text.Length - 1))
					{						
						// Searches every pair for the current and next character codes, and adds
						// the first match to the pen position.
						foreach(BELVONIAFont.BELVONIAFontKerning kerning in _font.kerning)
						{
							if(kerning.c0 == _text[v] && kerning.c1 == _text[v+1])
							{
								x += kerning.amount;
								break;
							}
						}
					}
				}
			}

			// Clearing first means the old triangle indexes never point past a shorter vertex
			// array.
			_mesh.Clear();
			_mesh.vertices = _vertices;				
			_mesh.uv = _uvs;
			_mesh.triangles = _triangles;
			UpdateColors();
			_mesh.RecalculateBounds();
		}
	}
	
	/// <summary>
	/// Returns the maximum x that FPLUIUtils.GetMaxX derives from the container's world bounds, or
	/// float.MaxValue, which turns off all overflow handling.
	/// </summary>
	private float GetMaxX()
	{
		if(containerSprite && containerSprite.Texture != null)
		{
			return FPLUIUtils.GetMaxX(containerSprite.GetWorldBounds());
		}
		else
		{
			return float.MaxValue;
		}
	}
	
	public void UpdateColors()
	{
		Color iniColor = _color;
		Color endColor = _useBottonColorGradient ? _bottomColor : _color;
		
		float maxX = GetMaxX();
		
		// Works one quad at a time: the top pair of vertices takes Color, and the bottom pair
		// takes BottomColor when the gradient is on.
		for(int i=0; i<_colors.Length; i+=VERTICES_PER_CHAR)
		{
			switch(_overflowType)
			{
				case OverflowType.AlphaGradient:					

					Vector3 v1 = transform.TransformPoint(_vertices[i + 2]);
					Vector3 v2 = transform.TransformPoint(_vertices[i + 3]);

					// In AlphaGradient mode, alpha starts at 0.5 instead of Color's alpha. It
					// becomes 0 once the bottom-right corner passes maxX, and fades inside the
					// margin.
					float alpha = 0.5f;
											
					if(v2.x > maxX)
					{
						alpha = 0;
					}
					else if(v1.x > (maxX-_textOverflowOffset))
					{
						// With a margin of 0.02 and maxX of 1.0, a left x of 0.99 gives val1 = 0.5
						// and alpha 0.25, and a right x of 1.0 gives alpha 0; Mathf.Min over a
						// single value returns that value.
						float val1 = 1 - Mathf.Min(new float[] { (maxX - v1.x)/_textOverflowOffset });
						float val2 = 1 - Mathf.Min(new float[] { (maxX - v2.x)/_textOverflowOffset });

						float a1 = Mathf.Lerp(0.5f, 0, val1);
						float a2 = Mathf.Lerp(0.5f, 0, val2);
						
						_colors[i] = new Color(iniColor.r, iniColor.g, iniColor.b, a1);
						_colors[i+1] = new Color(iniColor.r, iniColor.g, iniColor.b, a2);
						
						_colors[i+2] = new Color(endColor.r, endColor.g, endColor.b, a1);
						_colors[i+3] = new Color(endColor.r, endColor.g, endColor.b, a2);
						
						continue;
					}

					iniColor.a = alpha;
					endColor.a = alpha;

					break;
					
				default:
					break;
			}
			
			_colors[i] = _colors[i+1] = iniColor;
			_colors[i+2] = _colors[i+3] = endColor;
		}

		_mesh.colors = _colors;
	}
	
	/// <summary>
	/// Measures the widest line and counts the lines, then returns the offset that places the
	/// chosen corner, edge centre or centre of the block at the local origin.
	/// </summary>
	private Vector2 CalculateAnchor(string text)
	{
		Vector2 startPoint = Vector2.zero;
		
		if (_font != null)
		{
			float maxX = 0;

			float x = 0;
			int lines = 1;
			
			for(int v=0; v<text.Length; v++)
			{
				if(text[v] == NEW_LINE_CHAR || _newLineIndexes.Contains(v))
				{
					lines++;
					maxX = Mathf.Max(maxX, x);
					x = 0;
				}
				else if(text[v] >= 0 && text[v] < _font.chars.Length)
				{
					BELVONIAFont.BELVONIAFontChar fontChar = _font.chars[(int)text[v]];
					
					x += fontChar.advance + _letterSpacing;
				}
				else
				{
					Debug.LogError("Character not recognized: " + text[v]);
				}
			}

			maxX = Mathf.Max(maxX, x);
			
			float lineHeight = _font.lineHeight;
			// Example: three lines of height 0.1 give a height of 0.3. Middle anchors start at
			// 0.05, so the first line cell spans 0.05 to 0.15 and the last spans -0.15 to -0.05,
			// which centres the block.
			float height = lineHeight * (float)lines;
			
			switch(_anchor)
			{
				case TextAnchor.LowerLeft:
					startPoint.x = 0;
					startPoint.y = height - lineHeight;
					break;
				
				case TextAnchor.MiddleLeft:
					startPoint.x = 0;
					startPoint.y = height / 2f -  lineHeight;
					break;

				case TextAnchor.UpperLeft:
					startPoint.x = 0;
					startPoint.y = -lineHeight;
					break;

				case TextAnchor.LowerCenter:
					startPoint.x = -maxX / 2f;
					startPoint.y = height - lineHeight;
					break;
				
				case TextAnchor.MiddleCenter:
					startPoint.x = -maxX / 2f;
					startPoint.y = height / 2f -  lineHeight;
					break;

				case TextAnchor.UpperCenter:
					startPoint.x = -maxX / 2f;
					startPoint.y = -lineHeight;
					break;

				case TextAnchor.LowerRight:
					startPoint.x = -maxX;
					startPoint.y = height - lineHeight;
					break;

				case TextAnchor.MiddleRight:
					startPoint.x = -maxX;
					startPoint.y = height / 2f  -  lineHeight;
					break;

				case TextAnchor.UpperRight:
					startPoint.x = -maxX;
					startPoint.y = -lineHeight;
					break;
					
				default:
					break;
			}
		}
		
		return startPoint;
	}
	
	protected virtual void OnLevelWasLoaded(int level)
	{
		// The font cache is static, so loading any level clears it for every text; existing
		// components still hold their own _font references.
		BELVONIAFont.ReleaseAllFonts();
	}
}
