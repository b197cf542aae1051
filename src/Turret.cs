/*
 * Aims a turret and fires pooled missiles, reading the third InControl device, or the keyboard
 * when fewer than three devices are connected. Start creates m_numMissiles missiles and the same
 * number of explosions, all unparented and hidden, and gives each missile its own explosion.
 * Update handles presses, so single-frame WasPressed and GetKeyDown events are seen, while
 * FixedUpdate turns the turret. GameOver stops both; ResetGame restores the rotation captured in
 * Awake.
 */
using UnityEngine;
using InControl;

public class Turret : MonoBehaviour {
	//-----------------------------------------------Editor---------------------------------------//
	public Transform m_turretT;
	public Transform m_missileSpawn;
	public GameObject m_missilePrefab;
	public GameObject m_missileExplosionPrefab;
	
	public float m_turretSpeed = 2.0f;
	public int m_numMissiles = 8;
	public float m_missileSpeed = 10f;
	//-----------------------------------------------State----------------------------------------//
	Quaternion m_startAngle = Quaternion.identity;
	bool m_gameOver;
	GameObject[] m_missiles;
	GameObject[] m_missileExplosions;
	//-----------------------------------------------Methods--------------------------------------//
	void Awake() {
		m_startAngle = m_turretT.rotation;
	}
	
	void OnDestroy() {
		// The pooled objects have no parent, so they are not destroyed with the turret and are
		// destroyed here instead.
		for (int i = 0; i < m_numMissiles; ++i) {
			Destroy(m_missiles[i]);
			Destroy(m_missileExplosions[i]);
		}
	}
	
	void Start() {
		m_missiles = new GameObject[m_numMissiles];
		for (int i = 0; i < m_numMissiles; ++i) {
			GameObject missile = Instantiate(m_missilePrefab) as GameObject;
			Transform t = missile.transform;
			t.parent = null;
			t.position = Vector2.zero;
			missile.SetActive(false);
			
			m_missiles[i] = missile;
		}
		
		m_missileExplosions = new GameObject[m_numMissiles];
		for (int i = 0; i < m_numMissiles; ++i) {
			GameObject explosion = Instantiate(m_missileExplosionPrefab) as GameObject;
			Transform t = explosion.transform;
			t.parent = null;
			t.position = Vector2.zero;
			explosion.SetActive(false);
			
			m_missileExplosions[i] = explosion;
			//Make sure we can show the particle effect when we hit something
			m_missiles[i].GetComponent<Missile>().m_explosion = explosion;
		}
	}
	
	InputDevice GetInputDevice() {
		if (2 < InputManager.Devices.Count) {
			return InputManager.Devices[2];
		}
		return null;
	}
	
	void Fire() {
		// Takes the first inactive missile. With all 8 default missiles in flight, a press fires
		// nothing.
		for (int i = 0; i < m_numMissiles; ++i) {
			//Find an inactive missile
			if (!m_missiles[i].activeSelf) {
				Transform t = m_missiles[i].transform;
				t.position = m_missileSpawn.position;
				t.rotation = m_turretT.rotation;
				m_missiles[i].SetActive(true);
				// Missiles fly along the turret's -up axis. With up at (0,1) and the default speed
				// of 10, the velocity is (0,-10).
				m_missiles[i].rigidbody2D.velocity = -1f * m_missileSpeed * m_turretT.up;
				return;
			}
		}
	}
	
	void Update() {
		if (m_gameOver) {
			return;
		}

		InputDevice device = GetInputDevice();
		if (null != device) {
			if (device.GetControl(InputControlType.Action1).WasPressed || device.GetControl(InputControlType.RightTrigger).WasPressed) {
				Fire ();
			}
		}
		else {
			// Currently using Esc doesn't work with InControl because it allows one to quit
			// As a result you won't see it polled
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.W)) {
				Fire();
			}
		}
	}
	
	void FixedUpdate() {
		if (m_gameOver) {
			return;
		}

		InputDevice device = GetInputDevice();
		if (null != device) {
			float x = 0;
			float y = 0;
			InputUtils.GetStickXY(device, out x, out y);
			float dir = GetDir(x, y);
			
			m_turretT.Rotate(Vector3.forward, m_turretSpeed*dir);
		}
		else {
			float dir = 0;
			// Holding A and D together cancels to 0.
			if (Input.GetKey(KeyCode.A)) {
				dir += 1;
			}
			if (Input.GetKey(KeyCode.D)) {
				dir -= 1;
			}
			m_turretT.Rotate(Vector3.forward, m_turretSpeed*dir);
		}
	}
	
	/// <summary>
	/// Steers the same way as Arm.GetDir: full speed once the unit stick vector's dot with -right
	/// reaches 0.5 in either sign, half speed at 0.25, and no turning where the stick and the right
	/// axis are perpendicular.
	/// </summary>
	float GetDir(float x, float y) {
		if (0 != x || 0 != y) {
			Vector3 dir = new Vector3(x, y, 0);
			dir.Normalize();
			float dot = Vector3.Dot(dir, -m_turretT.right);
			float val = -2*dot;
			
			return Mathf.Clamp(val, -1.0f, 1.0f);
		}
		return 0;
	}
	
	void GameOver() {
		m_gameOver = true;
	}
	
	void ResetGame() {
		m_gameOver = false;
		m_turretT.rotation = m_startAngle;
	}
}
