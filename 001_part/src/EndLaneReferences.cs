/*
 * Holds two inspector-set transforms marking where a lane starts and ends.
 */
using UnityEngine;

public class EndLaneReferences : MonoBehaviour {

	public Transform startReference;
	public Transform endReference;
}
