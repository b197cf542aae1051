// Stands in for the Unity engine (the host, not rebuilt): its objects, components and transform
// hierarchy, as far as src/ and the scene builder in example/ use them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public class Object {
		public string name;
		internal bool m_destroyed;

		public static implicit operator bool(Object o) {
			return (object)o != null && !o.m_destroyed;
		}

		/// <summary>
		/// Copies the object with its children and components; references that pointed inside the
		/// original point to the copy's counterparts.
		/// </summary>
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here, since the argument is cast; Unity also accepts
			// a component and returns its copy. Nothing is woken during the call as in Unity:
			// copied components not yet awake get Awake and OnEnable at the next Engine.Frame.
			GameObject copy = ((GameObject)original).Copy(map);
			copy.transform.m_parent = null;
			foreach (Object o in map.Values) {
				for (System.Type t = o.GetType(); o is Component && t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(o);
						if (value is Object from && map.TryGetValue(from, out Object to)) {
							f.SetValue(o, to);
						}
						else if (value is Object[] array) {
							array = (Object[])array.Clone();
							for (int i = 0; i < array.Length; i++) {
								if (array[i] != null && map.TryGetValue(array[i], out to)) {
									array[i] = to;
								}
							}
							f.SetValue(o, array);
						}
					}
				}
			}
			return copy;
		}

		/// <summary>
		/// Calls OnDestroy and removes the object and its children.
		/// </summary>
		public static void Destroy(Object o) {
			// Takes effect at once here, while Unity destroys at the end of the frame; a component
			// passed here is left in place, whereas Unity removes it.
			if (o is GameObject go && go) {
				go.Kill();
			}
		}

		public static void DontDestroyOnLoad(Object o) {
			((GameObject)o).m_keep = true;
		}

		/// <summary>
		/// Only objects active in the hierarchy, and their components.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.s_all.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.Prepend<Object>(g)).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> s_all = new List<GameObject>();
		internal List<Component> m_components = new List<Component>();
		internal bool m_keep;
		bool m_active = true;

		public GameObject(string name) : this(name, true) {
		}

		GameObject(string name, bool withTransform) {
			this.name = name;
			s_all.Add(this);
			if (withTransform) {
				AddComponent<Transform>();
			}
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return m_components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			m_active = value;
			if (!was && activeInHierarchy) {
				Enable();
			}
		}

		/// <summary>
		/// Calls the named method, whatever its access, on every behaviour of this object.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool found = false;
			foreach (Component c in m_components.ToArray()) {
				if (Engine.Find(c, methodName) != null) {
					found = true;
					Engine.Call(c, methodName, value);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		void Enable() {
			foreach (Component c in m_components.ToArray()) {
				c.Enable();
			}
			foreach (Transform child in transform.m_children.ToArray()) {
				if (child.gameObject.m_active) {
					child.gameObject.Enable();
				}
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> map) {
			var go = new GameObject(name + "(Clone)", false) { m_active = m_active };
			map[this] = go;
			foreach (Component c in m_components) {
				Component copy = c.Copy();
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			go.transform.m_children = new List<Transform>();
			foreach (Transform child in transform.m_children) {
				Transform t = child.gameObject.Copy(map).transform;
				t.m_parent = go.transform;
				go.transform.m_children.Add(t);
			}
			return go;
		}

		internal void Kill() {
			foreach (Transform child in transform.m_children.ToArray()) {
				child.gameObject.Kill();
			}
			transform.m_parent?.m_children.Remove(transform);
			foreach (Component c in m_components) {
				if (c.m_awake) {
					Engine.Call(c, "OnDestroy");
				}
				c.m_destroyed = true;
			}
			m_destroyed = true;
			s_all.Remove(this);
		}
	}

	public class Component : Object {
		internal GameObject m_gameObject;
		internal bool m_awake;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component {
			return m_gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Called at every activation of the object.
		/// </summary>
		internal virtual void Enable() {
			m_awake = true;
		}

		internal Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component {
		internal bool m_started;

		internal override void Enable() {
			if (!m_awake) {
				m_awake = true;
				Engine.Call(this, "Awake");
			}
			Engine.Call(this, "OnEnable");
		}
	}

	/// <summary>
	/// A child's world position, rotation about z and scale follow its parent.
	/// </summary>
	public class Transform : Component {
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		float m_angle;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 pos = position;
				float angle = Angle;
				m_parent?.m_children.Remove(this);
				m_parent = value;
				m_parent?.m_children.Add(this);
				position = pos;
				m_angle += angle - Angle;
			}
		}

		float Angle { get { return m_angle + (m_parent == null ? 0 : m_parent.Angle); } }
		Vector3 Scale { get { return m_parent == null ? localScale : Mul(m_parent.Scale, localScale); } }

		public Vector3 position {
			get { return m_parent == null ? localPosition : m_parent.position + Turn(m_parent.Angle, Mul(m_parent.Scale, localPosition)); }
			set {
				Vector3 s = m_parent == null ? Vector3.one : m_parent.Scale;
				Vector3 p = m_parent == null ? value : Turn(-m_parent.Angle, value - m_parent.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z);
			}
		}

		public Quaternion rotation {
			get { return new Quaternion(Angle); }
			set { m_angle += value.m_angle - Angle; }
		}

		public Vector3 right { get { return Turn(Angle, new Vector3(1, 0)); } }
		public Vector3 up { get { return Turn(Angle, new Vector3(0, 1)); } }

		/// <summary>
		/// Only z is applied here; Unity also turns about x and y.
		/// </summary>
		public void Rotate(float x, float y, float z) {
			m_angle += z;
		}

		public void Rotate(Vector3 axis, float angle) {
			// Only the axis's z part counts here, and it scales the angle; Unity turns by the
			// angle about the whole axis.
			m_angle += axis.z * angle;
		}

		static Vector3 Mul(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, b.z);
		}

		static Vector3 Turn(float degrees, Vector3 v) {
			double r = degrees * System.Math.PI / 180;
			float c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}
}
