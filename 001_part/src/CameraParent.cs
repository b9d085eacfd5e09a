/*
 * Holds only two inspector references, a FollowBall camera and a drag-area transform.
 */
using UnityEngine;

public class CameraParent : MonoBehaviour
{
	public FollowBall followBallCamera;
	public Transform pullDragArea;
}
