using UnityEngine;

// How to use this script:
// Add this script to any GameObject inheriting a rigidbody i.e enemies.
// Add transforms to patrol in the array called waypoint.
// Set the speed of the enemy and decide if they loop

[AddComponentMenu("Level/Waypoint")]
public class Waypoint : MonoBehaviour
{
	public Transform[] waypoint;

	// Current position enemy is in target numbered array
	int currentWaypoint = 0;

	// The target the object will go towards
	Vector3 target;
	// The direction the object will go towards
	Vector3 moveDirection;
	// The velocity of the object - this determines its speed
	Vector3 velocity;
	public float speed = 20;
	// Loop
	public bool loop = true;

	void Update()
	{
		// Setting up waypoints and movement.
		if (currentWaypoint < waypoint.Length)
		{
			// Go to target
			target = waypoint[currentWaypoint].position;
			moveDirection = target - transform.position;

			// Change velocity magnitude change for speed control.
			velocity = gameObject.rigidbody.velocity;
			// If the object is close enough to the target, go to next one.
			if (moveDirection.magnitude < 1)
			{
				currentWaypoint++;
			}
			else
			{
				// Change speed
				velocity = moveDirection.normalized * speed;
			}
		}
		else
		{
			if (loop)
			{
				currentWaypoint = 0;
			}
			else
			{
				velocity = Vector3.zero;
			}
		}

		// Apply the velocity to the rigidbody as it's speed.
		gameObject.rigidbody.velocity = velocity;
		// Make the object face its target.
		transform.LookAt(target);

	}
}
