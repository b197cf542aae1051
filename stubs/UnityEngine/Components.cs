// Stands in for the Unity engine (the host, not rebuilt): the components that src/ uses. No
// rendering, no sound output, no contact detection; a sound plays for its clip's length and
// particles live for their duration, both of which the scene gives.

namespace UnityEngine {
	public class Camera : Component {
		public float orthographicSize = 5;

		/// <summary>
		/// Orthographic: the screen's height spans twice the size.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(c.x + (2 * p.x / Screen.width - 1) * orthographicSize * aspect, c.y + (2 * p.y / Screen.height - 1) * orthographicSize, c.z + p.z);
		}
	}

	public class Rigidbody2D : Component {
		public float gravityScale = 1;
		public float drag;
		public Vector2 velocity;
		public float angularVelocity;
		Vector2 m_force;

		public void AddForce(Vector2 force) {
			m_force += force;
		}

		/// <summary>
		/// Gravity and forces, then drag, then the move; the mass is 1.
		/// </summary>
		internal void Step(float dt) {
			velocity = (velocity + (new Vector2(0, -9.81f) * gravityScale + m_force) * dt) * (1 / (1 + dt * drag));
			m_force = Vector2.zero;
			transform.position += (Vector3)(velocity * dt);
			transform.Rotate(0, 0, angularVelocity * dt);
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class AudioSource : Component {
		public float clipLength;
		double m_end = -1;

		public bool isPlaying { get { return Time.m_time < m_end; } }

		public void Play() {
			m_end = Time.m_time + clipLength;
		}
	}

	public class ParticleSystem : Component {
		public float duration;
		double m_start = -1;

		/// <summary>
		/// Alive for its duration after its object is enabled.
		/// </summary>
		public bool IsAlive() {
			return Time.m_time < m_start + duration;
		}

		internal override void Enable() {
			base.Enable();
			m_start = Time.m_time;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}
