/*
 * Script of the crate prefab that the crate screen (CrateSelector) opens: the crate's tap
 * animations ("1Tap_anim", "2Tap_anim", "3Tap_anim"), the renderer showing the prize's texture,
 * the break effect shown when the crate opens, and the container that carries the prize away.
 */
using UnityEngine;

public class Crate : MonoBehaviour
{
	public Animation craterAnimation;
	public Renderer prizeAnimation;
	public GameObject destroyEffect;
	public Transform prizeContainer;
}
