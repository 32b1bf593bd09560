// Stand-in for the Unity engine (not the engine): objects, components, transforms and scripts,
// only the members the game's scripts call, behaving as the engine does where the scripts rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string mName;
		internal bool destroyed;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			return Engine.Alive(a) ? ReferenceEquals(a, b) : !Engine.Alive(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// Only the host's prefabs (Resources.Load) are instantiated: each call builds a new copy.
		public static Object Instantiate(Object original)
		{
			return ((Prefab)original).Build();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			// The rotation argument is ignored in this stub, unlike Unity, which gives the copy
			// that rotation as well as the position.
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Engine.doomed.Add(obj);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Engine.live.Where(c => type.IsInstanceOfType(c) && Engine.Alive(c) && c.gameObject.activeInHierarchy).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		// Scenes are never unloaded here, so every object already lives for the whole run.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	sealed class Prefab : Object
	{
		internal Func<GameObject> build;

		internal GameObject Build()
		{
			GameObject made = null;
			Engine.Build(() => made = build());
			return made;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value)
			{
				Engine.WakeTree(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = activeInHierarchy ? GetComponent<T>() : null;
			foreach (Transform child in transform.children)
			{
				found = found ?? child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Rigidbody rigidbody
		{
			get { return gameObject.rigidbody; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs to the first yield at once; the engine resumes it each frame.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine running = new Engine.Routine { owner = this, body = routine };
			Engine.routines.Add(running);
			Engine.Step(running);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Engine.Routine running in Engine.routines.Where(r => r.owner == this && r.Name == methodName))
			{
				running.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Engine.Routine running in Engine.routines.Where(r => r.owner == this))
			{
				running.done = true;
			}
		}
	}

	// Positions and angles are relative to the parent; a parent's rotation and scale are not applied.
	public class Transform : Component
	{
		Transform mParent;
		Vector3 mEuler;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 worldPosition = position, worldAngles = eulerAngles;
				mParent?.children.Remove(this);
				mParent = value;
				mParent?.children.Add(this);
				position = worldPosition;
				eulerAngles = worldAngles;
			}
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Vector3 localEulerAngles
		{
			get { return mEuler; }
			set { mEuler = Wrap(value); }
		}

		public Vector3 eulerAngles
		{
			get { return mParent == null ? mEuler : Wrap(mParent.eulerAngles + mEuler); }
			set { localEulerAngles = mParent == null ? value : value - mParent.eulerAngles; }
		}

		public Transform Find(string name)
		{
			// Only a direct child's exact name matches in this stub, unlike Unity, which also
			// takes a slash-separated path to deeper descendants.
			return children.FirstOrDefault(c => c.name == name);
		}

		public void LookAt(Vector3 target)
		{
			Vector3 direction = target - position;
			if (direction.x != 0 || direction.z != 0)
			{
				// Only the yaw is set in this stub, and a target straight above or below changes
				// nothing, unlike Unity, which also pitches the transform toward the target.
				eulerAngles = new Vector3(0, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
			}
		}

		static Vector3 Wrap(Vector3 angles)
		{
			return new Vector3((angles.x % 360f + 360f) % 360f, (angles.y % 360f + 360f) % 360f, (angles.z % 360f + 360f) % 360f);
		}
	}
}
