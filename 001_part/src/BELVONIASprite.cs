using UnityEngine;

/// <summary>
/// Sprite Class uses a texture to display an image on screen
/// the texture can contain more than one rectangle, if so, 
/// the textureRectIndex is the way of indicating wich rectangle to use from
/// the texture
/// </summary>
[ExecuteInEditMode()]
[RequireComponent( typeof(MeshRenderer) )]
[RequireComponent( typeof(MeshFilter) )]
public class BELVONIASprite : BELVONIAAnimatedObject
{
	#region MEMBERS
	
	[SerializeField]
	private TextAsset _textureAsset; 
	
	[SerializeField]
	private int _textureRectIndex;
	
	[SerializeField] 
	private Material _textureMaterial;
	
	[SerializeField]
	private bool isMateriaUpdateDisabled;
		
	[SerializeField]
	private Color _color = DEFAULT_SPRITE_COLOR; 
	
	public static readonly Color DEFAULT_SPRITE_COLOR = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	private Vector3[] _meshVertices;

	private BELVONIATexture _texture;
	
	private Mesh _mesh;		
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	private BELVONIASpriteDefinition _spriteDefinition;
	
	#endregion
	
	
	#region PROPERTIES
	public override BELVONIATransformData Transformations 
	{
		set
		{
			base.Transformations = value;
			if (_color != value.color && !_isColorUpdateDisabled)
			{
				if (_spriteDefinition == null)
				{
					_color = value.color;
				} else 
				{
					Color = value.color;
				}
			}
		}
	}
	
	private bool _isTextureIndexUpdateDisabled;
	public bool IsTextureIndexUpdateDisabled
	{
		get
		{
			return _isTextureIndexUpdateDisabled;
		}
		set
		{
			_isTextureIndexUpdateDisabled = value;
		}
	}
	
	public BELVONIATexture Texture 
	{
		get {
			return _texture;
		}
		
		set {
													
			_texture = value;
			if (_texture != null)
			{
				_textureAsset = _texture.textAsset;
				SetTextureRectIndex(_textureRectIndex);
			}
		}
	}
	
	public int TextureIndex
	{
		get 
		{
			return _textureRectIndex;
		}
		set 
		{
			if (_textureRectIndex != value)
				SetTextureRectIndex(value);
		}
	}

	public Color Color 
	{
		get 
		{
			return _color;
		}
		set 
		{
			if (value != _color)
			{	
				_color = value;
				_mesh.colors = GetColors();
			}
		}
	}
	
	public Material TextureMaterial
	{
		get
		{
			return _textureMaterial;
		}
		set
		{			
			_textureMaterial = value;
		}
	}
	#endregion
	
	
	#region UNITY METHODS
	
	protected virtual void Awake()
	{
		_mesh = new Mesh();
		_meshFilter = GetComponent<MeshFilter>();
		_meshRenderer = GetComponent<MeshRenderer>();
		_meshRenderer.castShadows = false;
		_meshRenderer.receiveShadows = false;
		
		Initialize ();
	}
	

	public void Initialize()
	{
		if (_textureAsset)
		{
			Texture = BELVONIATexture.GetTextureFromTextAsset(_textureAsset);
		}
		else if (_textureMaterial)
		{
			Texture = BELVONIATexture.GetTextureFromMaterial(_textureMaterial);
		}
	}
	
	#endregion
	
	#region SPRITE METHODS
		
	public void SetTextureRectIndex(int index)
	{
		_textureRectIndex = index;		
		
		if (_texture != null)
		{
			if (index >= 0 && index < _texture.sprites.Count)
			{		
				_spriteDefinition = _texture.sprites[index];		
				_mesh.Clear();
		
				_mesh.vertices = _spriteDefinition.vertices;
				_mesh.colors = GetColors();
				_mesh.uv = _spriteDefinition.uvs;
				_mesh.triangles = _spriteDefinition.indices;
				_mesh.RecalculateBounds();
				
				_meshFilter.mesh = _mesh;
			
				if (!isMateriaUpdateDisabled)
					_meshRenderer.material = _texture.material;
			} 
			else
			{
				Debug.LogError("Error: The texture = "+_texture.material.name+" does not has the sprite index = "+index);
			}
		}
	}
	
	protected Color[] GetColors()
	{
		if (_spriteDefinition != null)
		{
			Color[] colors = new Color[_spriteDefinition.vertices.Length];
			for (int i = 0; i < colors.Length; i++)
				colors[i] = _color;
			return colors;
		}
		Debug.LogError("Error the sprite = "+name+" does not has an assigned texture");
		return null;
	}
	
	#region local bounds
	
	public Bounds GetLocalBounds()
	{
		if (_spriteDefinition != null)
		{
			return new Bounds(Vector3.zero, new Vector3(_spriteDefinition.size.x, _spriteDefinition.size.y, 0));
		}
		Debug.LogError("Error the sprite = "+name+" does not has an assigned texture");
		return new Bounds(Vector3.zero, Vector3.zero);
	}
	
	#endregion
	
	#region world bounds
	public Bounds GetWorldBounds()
	{
		if (_spriteDefinition != null)
		{
			Vector3 size = new Vector3(_spriteDefinition.size.x, _spriteDefinition.size.y, 0);
			size.Scale(transform.lossyScale);
			return new Bounds(transform.position, size);
		}
		Debug.LogError("Error the sprite = "+name+" does not has an assigned texture");
		return new Bounds(Vector3.zero, Vector3.zero);
	}
	#endregion
	
	#region screen bounds
	public Rect GetUnityScreenBounds()
	{
		Bounds bounds = GetWorldBounds();
		
		float top = bounds.center.y + bounds.size.y / 2;
     	float bottom = bounds.center.y - bounds.size.y / 2;
     	float left = bounds.center.x - bounds.size.x / 2;
     	float right = bounds.center.x + bounds.size.x / 2;
     	
     	// Get the world position to visible area
		Vector3 iniPos = new Vector3(left, top, 0);
     	Vector3 endPos = new Vector3(right, bottom, 0);
		
		// Convert it to screen space
        Vector3 screenIni = Camera.main.WorldToScreenPoint(iniPos);
        Vector3 screenEnd = Camera.main.WorldToScreenPoint(endPos);
        
        float w = screenEnd.x - screenIni.x;
        float h = screenIni.y - screenEnd.y;
        return new Rect(screenIni.x, screenEnd.y, w, h);
	}
	#endregion
	
	#region HIT TESTING
	
	/// <summary>
	/// Returns true if the given screenPosition is contained within the local bounds of this sprite
	/// </summary>
	/// <param name='screenPosition'>
	/// The position in screen coordinates
	/// </param>
	public bool HitTest(Vector3 screenPosition)
	{
		// first we know the screen position, but this position is for the camera
		// we need to see if it is in the sprite belongs to this sprite,
		// so we need to convert the screen position to world coordinates
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
		
		// now lets suppose this sprite is a children of other game object
		// wich has some transformations associated with it, and those 
		// transformations haven't been applied to the world position of the mouse
		// so we need to transform the world position of the mouse to the local
		// space of this sprite
		// this can be done by performing an inverse transformation of the world
		// position with the transformation matrix of this sprite ( this can be
		// done by invoking Transform.InverseTransformPoint
		worldPosition = transform.InverseTransformPoint(worldPosition);
		
		// now we can check if the local bounds of the sprite is containing the 
		// the local position of the world point
		
		// first get local bounds
		Bounds localBounds = GetLocalBounds();
		
		// now remove the z component of the local position
		worldPosition.z = localBounds.center.z ;
		
		//now check if it is contained
		return localBounds.Contains(worldPosition);
	}

	
	public bool HitTest(BELVONIASprite other)
	{
		//	compare both world bounds on the same depth
		Bounds thisWorldBounds = GetWorldBounds();
		Bounds otherWorldBounds = other.GetWorldBounds();
		
		Vector3 pos = thisWorldBounds.center;
		pos.z =  otherWorldBounds.center.z;
		thisWorldBounds.center = pos;
	
		return thisWorldBounds.Intersects(otherWorldBounds);

	}
	
	#endregion
   
	protected virtual void OnLevelWasLoaded(int level) {
		BELVONIATexture.ReleaseAllTextures();
	}
	
	#endregion
}
