// Stand-in for the Unity engine (not the engine): the built-in components the scripts use. Nothing is
// drawn or heard; physics is plain movement and trigger overlap (see Engine).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool isTrigger;

		// Centred on the object; the collider's size times the object's scale.
		public Bounds bounds
		{
			get
			{
				Vector3 size = this is BoxCollider box ? box.size : Vector3.one, scale = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class CharacterController : Collider
	{
		// Moves at once by speed over one fixed step; no gravity and no collision response.
		public void SimpleMove(Vector3 speed)
		{
			transform.position += speed * Time.fixedDeltaTime;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
