using UnityEngine;

public class SnowBallBullet : MonoBehaviour {
	private AudioSource _soundFX;
	
	void Start () {
		_soundFX = gameObject.GetComponent<AudioSource>();
		if (_soundFX) { 
			_soundFX.Play();
		}
	}
	
	public void OnCollisionEnter(Collision pCol) {
		if (pCol.gameObject.tag == Definitions.PLAYER_TAG) {
			foreach (ContactPoint contact in pCol.contacts) {
				pCol.rigidbody.AddForceAtPosition(contact.normal * -1f * rigidbody.velocity.magnitude * rigidbody.mass , contact.point);
				
				pCol.rigidbody.useGravity = true;
			}
		}
		
		if (pCol.gameObject.tag == Definitions.PIN_TAG) {
			Destroy(this.gameObject, 3.0f);
		}
	}
	
	public Vector3 BallisticVel(Transform target, float angle){
		Vector3 dir = target.position - this.transform.position;  // get target direction
		float h = dir.y;  // get height difference
		dir.y = 0;  // retain only the horizontal direction
		float dist = dir.magnitude ;  // get horizontal distance
		float a = angle * Mathf.Deg2Rad;  // convert angle to radians
		dir.y = dist * Mathf.Tan(a);  // set dir to the elevation angle
		dist += h / Mathf.Tan(a);  // correct for small height differences
 
		// calculate the velocity magnitude
		float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin(2*a));
		if(float.IsNaN(vel))
			return Vector3.zero;
		return vel * dir.normalized;
	}
	
	public void Shoot(Transform pTarget, Vector3 playerPos) {

       
		Vector3 calcVelocity = BallisticVel(pTarget, 2.0f) * 1.5f;

		if(calcVelocity.magnitude != 0){
			this.rigidbody.velocity = calcVelocity;
		}else{
			this.rigidbody.velocity = (pTarget.transform.position - this.transform.position).normalized * 1200;
		}

       
	}
}
