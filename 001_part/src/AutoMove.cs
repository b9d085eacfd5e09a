/*
 * Scrolls a material texture diagonally by adding speed to a single offset every physics step,
 * positive on x and negative on y. The offset grows without bound and is applied only when the
 * material has the named texture property.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour
{
	public float speed;
	public string textureToMove = "_MainTex";
	private float offset;
	
	void FixedUpdate()
	{
		Material mat = gameObject.renderer.material;
		
		offset += speed;
		
		if ( mat && mat.HasProperty( textureToMove ) )
		{
			mat.SetTextureOffset( textureToMove, new Vector2( offset, -offset ) );
		}
	}
}
