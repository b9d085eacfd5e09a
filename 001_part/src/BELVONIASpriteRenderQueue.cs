using UnityEngine;

public class BELVONIASpriteRenderQueue : MonoBehaviour {
	
	public int queueNumber;

	void Start () 
	{
		BELVONIASprite sprite = GetComponent<BELVONIASprite>();
		
		BELVONIATexture texture = sprite.Texture.Clone();
		Material newMaterial = new Material(texture.material); 
		
		newMaterial.renderQueue = queueNumber;
		texture.material = newMaterial;
		
		sprite.Texture = texture;
	}
	
	void Update () 
	{
	
	}
}
