// Stand-in for the standard-assets CharacterMotor script: each frame it moves the object's
// CharacterController by movement.velocity * Time.deltaTime. The game sets the velocity itself
// (launch, friction, steering, bumper bounces) and reads it back to tell when the bear stops, so
// the motor adds no gravity or drag of its own.
using UnityEngine;

public class CharacterMotorMovement
{
	public Vector3 velocity;
}

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public CharacterMotorMovement movement = new CharacterMotorMovement();

	private CharacterController _controller;

	private void Awake()
	{
		_controller = GetComponent<CharacterController>();
		if (_controller == null)
		{
			_controller = gameObject.AddComponent<CharacterController>();
		}
	}

	private void Update()
	{
		_controller.Move(movement.velocity * Time.deltaTime);
	}
}
