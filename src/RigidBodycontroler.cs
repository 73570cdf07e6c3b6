/*
 * Moves a rigidbody from player input. Each physics step pushes the horizontal velocity toward the
 * input direction times speed, limits the change on each axis, and applies its own gravity.
 * grounded is set by any collision contact and cleared at the end of every step, so a jump needs a
 * contact reported since the last step.
 */
using UnityEngine;

public class RigidBodycontroler : MonoBehaviour
{
	public float speed = 10.0f;
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;
	public bool canJump = true;
	public float jumpHeight = 2.0f;

	private bool grounded = false;

	private Rigidbody rigidbody;


	void Awake()
	{
		rigidbody = GetComponent<Rigidbody>();
		rigidbody.freezeRotation = true;
		rigidbody.useGravity = false;
	}

	void FixedUpdate()
	{
		Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		targetVelocity = transform.TransformDirection(targetVelocity);
		targetVelocity *= speed;

		Vector3 velocity = rigidbody.velocity;
		Vector3 velocityChange = (targetVelocity - velocity);
		velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		// Vertical motion is left to gravity and jumps.
		velocityChange.y = 0;
		rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

		if (grounded && canJump && Input.GetButton("Jump"))
		{
			// A jump starts only from the ground, with the speed that reaches jumpHeight.
			rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
		}

		// The force is scaled by mass so the acceleration equals gravity whatever the body weighs.
		rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));

		grounded = false;
	}

	void OnCollisionStay()
	{
		grounded = true;
	}

	float CalculateJumpVerticalSpeed()
	{
		// From v * v = 2 * g * h: with jumpHeight 2 and gravity 10, this gives sqrt(40), about 6.32.
		return Mathf.Sqrt(2 * jumpHeight * gravity);
	}
}
