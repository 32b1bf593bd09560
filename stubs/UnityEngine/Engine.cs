// Stand-in for the Unity engine (not the engine): the host side, used only by the start (example/)
// and the tests. It holds the scene and prefab registries, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XInputDotNetPure;

namespace UnityEngine
{
	public static class Engine
	{
		internal const double FrameLength = 0.02;

		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		public static string[] Joysticks = new string[0];
		public static bool QuitRequested;

		internal static long frames;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> live = new List<Component>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<string> loads = new List<string>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<int> mouse = new HashSet<int>();
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static HashSet<int> nextMouse = new HashSet<int>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Component> built = new List<Component>();
		static int building;

		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal float resumeAt;
			internal bool done;

			// The method's name, as the compiler keeps it in the iterator's type name.
			internal string Name
			{
				get { string type = body.GetType().Name; return type.Substring(1, Math.Max(0, type.IndexOf('>') - 1)); }
			}
		}

		// Drops every object, routine, input, saved preference and pad state; the registries stay.
		public static void Reset()
		{
			foreach (GameObject o in objects)
			{
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			live.Clear();
			routines.Clear();
			doomed.Clear();
			loads.Clear();
			built.Clear();
			building = 0;
			keys.Clear();
			nextKeys.Clear();
			mouse.Clear();
			nextMouse.Clear();
			touching.Clear();
			Axes.Clear();
			Joysticks = new string[0];
			QuitRequested = false;
			frames = 0;
			Random.seed = 0;
			PlayerPrefs.DeleteAll();
			Array.Clear(GamePad.Pads);
			Array.Clear(GamePad.Vibration);
		}

		// A key or mouse button pressed now reads as down during the next frame only.
		public static void Press(KeyCode key)
		{
			nextKeys.Add(key);
		}

		public static void Click(int button)
		{
			nextMouse.Add(button);
		}

		public static void Run(float seconds)
		{
			for (double t = 0; t < seconds - FrameLength / 2; t += FrameLength)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			frames++;
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
			mouse = nextMouse;
			nextMouse = new HashSet<int>();

			for (int i = 0; i < live.Count; i++)
			{
				if (live[i] is MonoBehaviour script && script.awoken && !script.started && Running(script))
				{
					script.started = true;
					Call(script, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
			// times per frame to keep up with the fixed timestep.
			Send("FixedUpdate");
			Physics();
			Send("Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.done && Time.time >= routine.resumeAt)
				{
					Step(routine);
				}
			}
			routines.RemoveAll(r => r.done);
			while (doomed.Count > 0)
			{
				Object target = doomed[0];
				doomed.RemoveAt(0);
				if (Alive(target))
				{
					if (target is GameObject gameObject) Kill(gameObject); else Remove((Component)target);
				}
			}
			List<string> pending = loads.ToList();
			loads.Clear();
			foreach (string scene in pending)
			{
				Build(Scenes[scene]);
			}
		}

		// Awake waits until the whole scene or prefab is built, then runs on its active objects.
		public static void Build(Action make)
		{
			building++;
			try
			{
				make();
			}
			finally
			{
				building--;
			}
			if (building == 0)
			{
				Component[] made = built.ToArray();
				built.Clear();
				Array.ForEach(made, Wake);
			}
		}

		internal static bool Alive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		internal static void Added(Component component)
		{
			live.Add(component);
			if (building > 0) built.Add(component); else Wake(component);
		}

		internal static void WakeTree(GameObject gameObject)
		{
			if (building == 0)
			{
				gameObject.components.ToList().ForEach(Wake);
				gameObject.transform.children.ToList().ForEach(c => WakeTree(c.gameObject));
			}
		}

		static void Wake(Component component)
		{
			if (component is MonoBehaviour && !component.awoken && Alive(component) && component.gameObject.activeInHierarchy)
			{
				component.awoken = true;
				Call(component, "Awake");
			}
		}

		static bool Running(MonoBehaviour script)
		{
			return script.enabled && Alive(script) && script.gameObject.activeInHierarchy;
		}

		// Newest scripts first.
		static void Send(string message)
		{
			for (int i = live.Count - 1; i >= 0; i--)
			{
				if (live[i] is MonoBehaviour script && script.started && Running(script))
				{
					Call(script, message);
				}
			}
		}

		// Finds the message by name, public or not, the most derived declaration first.
		internal static void Call(Component target, string message, params object[] args)
		{
			MethodInfo method;
			if (!messages.TryGetValue((target.GetType(), message), out method))
			{
				for (Type type = target.GetType(); method == null && type != null; type = type.BaseType)
				{
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				}
				messages[(target.GetType(), message)] = method;
			}
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Step(Routine routine)
		{
			// Only a destroyed owner ends a routine here; Unity also stops a behaviour's
			// coroutines when its game object is deactivated.
			if (!Alive(routine.owner) || !routine.body.MoveNext())
			{
				routine.done = true;
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			// Any other yielded value, such as another coroutine, resumes after one frame length
			// here, where Unity waits for that coroutine to finish.
			routine.resumeAt = Time.time + (wait != null ? wait.seconds : (float)FrameLength);
		}

		// Rigidbodies move by their velocity; a mover newly overlapping an active trigger tells its scripts.
		static void Physics()
		{
			foreach (Rigidbody body in live.OfType<Rigidbody>().Where(b => Alive(b) && b.gameObject.activeInHierarchy))
			{
				// No gravity or collision response, unlike Unity's Rigidbody, which falls under
				// gravity by default.
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			}
			Collider[] colliders = live.OfType<Collider>().Where(c => Alive(c) && c.gameObject.activeInHierarchy).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider mover in colliders.Where(c => !c.isTrigger && (c is CharacterController || c.rigidbody != null)))
			{
				foreach (Collider trigger in colliders.Where(c => c.isTrigger && c.gameObject != mover.gameObject && c.bounds.Overlaps(mover.bounds)))
				{
					if (now.Add((mover, trigger)) && !touching.Contains((mover, trigger)))
					{
						// Only the mover's scripts are told; Unity also sends OnTriggerEnter to
						// the trigger's scripts, and sends OnTriggerStay and OnTriggerExit, which
						// never happen here.
						mover.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, "OnTriggerEnter", trigger));
					}
				}
			}
			touching = now;
		}

		static void Kill(GameObject gameObject)
		{
			gameObject.transform.children.ToList().ForEach(c => Kill(c.gameObject));
			gameObject.components.ToList().ForEach(Remove);
			gameObject.destroyed = true;
			gameObject.transform.parent?.children.Remove(gameObject.transform);
			objects.Remove(gameObject);
		}

		static void Remove(Component component)
		{
			if (component.awoken)
			{
				Call(component, "OnDestroy");
			}
			component.destroyed = true;
			component.gameObject.components.Remove(component);
			live.Remove(component);
		}
	}
}
