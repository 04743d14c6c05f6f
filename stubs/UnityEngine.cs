// Stand-in for the Unity engine, which is not rebuilt: only the members the game's scripts call,
// and in Engine the side a host drives (levels, frames, messages, timers). Objects have no
// hierarchy, so position and localPosition are one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool running = true;
		internal static string nextLevel;
		static readonly List<Tuple<int, float, Action>> timers = new List<Tuple<int, float, Action>>();
		static int frameCount;

		internal static void After(float seconds, Action run)
		{
			timers.Add(Tuple.Create(frameCount, Time.time + seconds, run));
		}

		static List<MonoBehaviour> Started()
		{
			List<MonoBehaviour> live = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in live) {
				if (!b.started) {
					b.started = true;
					b.Send("Start");
				}
			}
			return live;
		}

		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Started()) b.Send(message, args);
		}

		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Started()) {
				if (b.gameObject.activeSelf) b.Send("Update");
			}
			// A timer set this frame waits for the next, as a coroutine's yield does.
			foreach (Tuple<int, float, Action> timer in timers.ToArray()) {
				if (timer.Item1 < frameCount && timer.Item2 <= Time.time + 0.001f) {
					timers.Remove(timer);
					timer.Item3();
				}
			}
			Input.mouseButtonDown = false;
			Input.keyUp = KeyCode.None;
			if (nextLevel != null) {
				// The old objects get OnDisable but no OnDestroy, which Unity sends when it
				// unloads a level.
				foreach (GameObject o in objects.ToArray()) o.SetActive(false);
				objects.Clear();
				timers.Clear();
				Application.loadedLevelName = nextLevel;
				nextLevel = null;
				levels[Application.loadedLevelName]();
				Started();
			}
		}
	}

	public class Object
	{
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a Transform can be passed, and the copy is an empty object named after it plus
			// "(Clone)"; Unity copies the whole object with its components.
			Transform copy = new GameObject(((Transform)original).gameObject.name + "(Clone)").transform;
			copy.position = position;
			copy.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj, float t)
		{
			// Only a GameObject can be passed, and it leaves the object list after t seconds with
			// no OnDisable or OnDestroy; Unity also destroys components and sends both.
			Engine.After(t, () => Engine.objects.Remove((GameObject)obj));
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		public bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			// Only OnEnable is sent here; Unity calls Awake first.
			if (activeSelf) (component as MonoBehaviour)?.Send("OnEnable");
			return component;
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Send(value ? "OnEnable" : "OnDisable");
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeSelf);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal void Send(string message, params object[] args)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			// Any other yielded value, a nested coroutine included, waits one frame; Unity runs a
			// nested coroutine to its end first.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			Engine.After(wait == null ? 0 : wait.seconds, () => StartCoroutine(routine));
		}

		public void Invoke(string methodName, float time)
		{
			Engine.After(time, () => Send(methodName));
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
	}

	public class Camera : Component
	{
		/// <summary>
		/// Takes the first object with any Camera and throws when there is none; Unity picks an
		/// enabled camera tagged MainCamera and gives null otherwise.
		/// </summary>
		public static Camera main { get { return Engine.objects.Select(o => o.GetComponent<Camera>()).First(c => c != null); } }
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public float speed = 1;
		public bool enabled;
	}

	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { return states.GetValueOrDefault(name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState();
		}

		public void CrossFade(string animation)
		{
			// Switches at once with no fade, enabling the named state and disabling every other.
			foreach (KeyValuePair<string, AnimationState> state in states) state.Value.enabled = state.Key == animation;
		}

		public void Stop(string name)
		{
			states[name].enabled = false;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void Stop()
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			// Prints the clip's name instead of playing it, and only while the volume is above
			// zero.
			if (AudioListener.volume > 0) Console.WriteLine("sound: " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name)
		{
			Engine.nextLevel = name;
		}

		public static void Quit()
		{
			Engine.running = false;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, so values are lost when the process ends, unlike Unity, which saves
		/// them between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return ints.GetValueOrDefault(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Social
	{
		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("leaderboard opens");
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		// Set by the host; each is seen for one frame.
		public static Vector3 mousePosition;
		public static bool mouseButtonDown;
		public static KeyCode keyUp;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseButtonDown;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key == keyUp;
		}
	}

	public static class Screen
	{
		public static int width = 800;
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return -1 * a;
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(d * a.x, d * a.y, d * a.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return a + t * (b + -a);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), with u the vector part
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Cross(u, v);
			return v + q.w * t + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			float sign = dot < 0 ? -1 : 1;
			double angle = Math.Acos(Math.Min(1, sign * dot));
			float wa = 1 - t, wb = t;
			if (angle > 1e-4) {
				wa = (float)(Math.Sin(wa * angle) / Math.Sin(angle));
				wb = (float)(Math.Sin(wb * angle) / Math.Sin(angle));
			}
			wb *= sign;
			return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
