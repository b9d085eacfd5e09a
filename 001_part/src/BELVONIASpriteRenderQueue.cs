/*
 * Gives one sprite its own copy of its texture's material with renderQueue set to queueNumber,
 * leaving the shared cached texture untouched, and destroys that copy with the component.
 */
using UnityEngine;

public class BELVONIASpriteRenderQueue : MonoBehaviour {
	
	public int queueNumber;
	private Material _newMaterial;

	void Start () 
	{
		BELVONIASprite sprite = GetComponent<BELVONIASprite>();
		
		BELVONIATexture texture = sprite.Texture.Clone();
		_newMaterial = new Material(texture.material); 
		
		_newMaterial.renderQueue = queueNumber;
		texture.material = _newMaterial;
		
		sprite.Texture = texture;
	}
	
	void Update () 
	{
	
	}
	
	void OnDestroy ()
	{
		Destroy(_newMaterial);
	}
}
