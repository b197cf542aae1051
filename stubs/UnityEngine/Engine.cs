// Stands in for the Unity engine (the host, not rebuilt): the frame loop, time, keys, screen,
// scene loading and coroutines. Engine holds what the host's part in example/ calls: the scenes
// that LoadLevelAsync builds, one frame of a given length with the keys held in it, and a fresh start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum KeyCode {
		Escape, Q, W, E, R, F, A, D, I, J, K, L, Space, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public static class Engine {
		/// <summary>
		/// The scenes that Application.LoadLevelAsync can build, by name.
		/// </summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;

		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		static List<(MonoBehaviour owner, IEnumerator routine)> s_routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static string s_load;
		internal static AsyncOperation s_loading;

		/// <summary>
		/// Forgets every object, scene and key, for a fresh start.
		/// </summary>
		public static void Clear() {
			GameObject.s_all.Clear();
			scenes.Clear();
			s_routines.Clear();
			s_loading = null;
			quit = false;
			Screen.showCursor = true;
			Time.m_time = 0;
			Time.frameCount = 0;
			Input.m_held.Clear();
		}

		/// <summary>
		/// Wakes what is due, then FixedUpdate, the Rigidbody2D step, Update, coroutines and a
		/// pending scene load.
		/// </summary>
		public static void Frame(float dt, params KeyCode[] held) {
			Time.deltaTime = dt;
			Time.m_time += dt;
			Input.m_last = Input.m_held;
			Input.m_held = new HashSet<KeyCode>(held);
			foreach (GameObject g in GameObject.s_all.ToArray()) {
				foreach (Component c in g.m_components.ToArray()) {
					if (!c.m_awake && g.activeInHierarchy) {
						c.Enable();
					}
				}
			}
			Each("Start");
			Each("FixedUpdate");
			foreach (GameObject g in GameObject.s_all.ToArray()) {
				Rigidbody2D body = g.rigidbody2D;
				if (body && g.activeInHierarchy) {
					body.Step(dt);
				}
			}
			Each("Update");
			foreach (var r in s_routines.ToArray()) {
				if (!r.owner) {
					s_routines.Remove(r);
				}
				else if (r.owner.gameObject.activeInHierarchy && Ready(r.routine.Current)) {
					Resume(r.owner, r.routine);
				}
			}
			if (s_loading != null) {
				foreach (GameObject g in GameObject.s_all.ToArray()) {
					if (g && g.transform.m_parent == null && !g.m_keep) {
						g.Kill();
					}
				}
				scenes[s_load]();
				s_loading.isDone = true;
				s_loading = null;
			}
			Time.frameCount++;
		}

		static void Each(string method) {
			bool start = method == "Start";
			foreach (GameObject g in GameObject.s_all.ToArray()) {
				foreach (Component c in g.m_components.ToArray()) {
					if (c is MonoBehaviour b && b && b.m_awake && b.m_started != start && g.activeInHierarchy) {
						b.m_started = true;
						if (Call(b, method) is IEnumerator routine) {
							s_routines.Add((b, routine));
							Resume(b, routine);
						}
					}
				}
			}
		}

		static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (!routine.MoveNext()) {
				s_routines.Remove((owner, routine));
			}
		}

		static bool Ready(object wait) {
			if (wait is WaitForSeconds seconds) {
				return Time.m_time >= seconds.m_until;
			}
			return !(wait is AsyncOperation op) || op.isDone;
		}

		internal static MethodInfo Find(Component c, string name) {
			var key = (c.GetType(), name);
			if (!s_methods.TryGetValue(key, out MethodInfo m)) {
				s_methods[key] = m = c is MonoBehaviour ? c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			}
			return m;
		}

		/// <summary>
		/// A method with one parameter gets the value; one with none is called too.
		/// </summary>
		internal static object Call(Component c, string name, object value = null) {
			MethodInfo m = Find(c, name);
			object[] args = m?.GetParameters().Length == 1 ? new[] { value } : null;
			return m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public static class Time {
		internal static double m_time;
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input {
		internal static HashSet<KeyCode> m_held = new HashSet<KeyCode>(), m_last = m_held;

		public static bool anyKey { get { return 0 < m_held.Count; } }

		public static bool GetKey(KeyCode key) {
			return m_held.Contains(key);
		}

		/// <summary>
		/// True only in the frame the key went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) {
			return m_held.Contains(key) && !m_last.Contains(key);
		}
	}

	public static class Screen {
		public static int width = 800, height = 600;
		public static bool showCursor = true;
	}

	public static class Application {
		public static void Quit() {
			Engine.quit = true;
		}

		/// <summary>
		/// The scene is built at the end of this frame, after the current scene's objects but
		/// those kept by DontDestroyOnLoad are removed.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.s_load = name;
			return Engine.s_loading = new AsyncOperation();
		}
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds {
		internal double m_until;

		public WaitForSeconds(float seconds) {
			m_until = Time.m_time + seconds;
		}
	}

	public static class Debug {
		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}
}
