/*
 * Drives a falling pickup through the Sleeping, Running, Holding and Finished states. As with
 * Asteroid, Reset parks it above the screen to sleep for a random time before it falls. Entering
 * any trigger while Running starts Holding: FixedUpdate pulls it toward m_vacuumEndT and jiggles
 * its sprite, and staying held for m_holdTime seconds scores m_rescueScore. Leaving the trigger
 * returns it to Running. Falling below the bottom while Running or Holding costs one life. After
 * the WaveEnding message, a rescue or a loss calls Finish instead of restarting the cycle.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	//-----------------------------------------------Enums-----------------------------------------//
	enum State {
		Sleeping = 0,
		Running,
		Holding,
		Finished
	};
	//-----------------------------------------------Editor---------------------------------------//
	public Camera m_camera;
	public Transform m_transform;
	public Rigidbody2D m_rigidbody;
	public AudioSource m_grabSound;
	public AudioSource m_pointSound;
	public AudioSource m_dyingSound;
	public Score m_score;
	public Lives m_lives;
	public Transform m_spriteT;
	public Transform m_vacuumEndT;
	public AttachedExplosion m_explosion;
	
	public float m_size = 1.0f;
	public float m_minYOffset = 0.1f;
	public float m_holdTime = 1.0f;
	
	public float m_jiggleDown = 0.1f;
	public float m_jiggleUp = 0.05f;
	public float m_vacuumJiggle = 0.1f;
	public float m_vacuumMult = 10f;
	public int m_rescueScore = 5;
	//-----------------------------------------------State----------------------------------------//
	State m_state = State.Finished;
	Vector3 m_startPos;
	float m_sleepTimer = 0.0f;
	float m_holdTimer = 0.0f;
	bool m_waveEnding;

	/// <summary>
	/// Captured in Awake; every reset, release and finish restores the sprite to this scale.
	/// </summary>
	Vector3 m_startScale = Vector3.one;

	Wave.Target m_data;
	//-----------------------------------------------Properties-----------------------------------//
	public bool IsFinished { get { return m_state == State.Finished && !m_explosion.IsActive(); } }

	//-----------------------------------------------Methods--------------------------------------//
	void Awake() {
		m_startScale = m_spriteT.localScale;
	}

	void Start() {
		Vector3 max = m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		max.z = 0;
		max += new Vector3(-m_size, m_size, 0);
		m_transform.position = max;
		m_spriteT.localScale = m_startScale;
		m_rigidbody.gravityScale = 0;
		m_rigidbody.velocity = Vector2.zero;
		m_rigidbody.angularVelocity = 0;
	}

	void Update() {
		// Turns the root transform by Time.deltaTime degrees each frame, which is about one degree
		// per second.
		transform.Rotate(0, 0, Time.deltaTime);

		// If we're holding, count down to the rescue
		if (m_state == State.Holding) {
			m_holdTimer -= Time.deltaTime;
			// A rescue changes the state before the off-screen check below, so a rescued target is
			// Sleeping or Finished and cannot also cost a life in the same frame.
			if (0.0f >= m_holdTimer) {
				m_score.AddScore(m_rescueScore);
				if (m_waveEnding) {
					Finish();
				}
				else {
					ResetPos();
				}
				m_pointSound.Play();
			}
		}
		// See if we should start moving and be active
		else if (m_state == State.Sleeping) {
			m_sleepTimer -= Time.deltaTime;
			// Go, go go!
			if (0.0f >= m_sleepTimer) {
				m_rigidbody.gravityScale = Random.Range(m_data.m_minAcc, m_data.m_maxAcc);
				m_rigidbody.drag = Random.Range(m_data.m_minDrag, m_data.m_maxDrag);
				m_state = State.Running;
			}
		}

		// Check to see if we're off screen
		if (m_state == State.Holding || m_state == State.Running) {
			Vector3 currentPos = m_transform.position;
			Vector3 bottomLeft = m_camera.ScreenToWorldPoint(new Vector3(0, m_minYOffset * Screen.height, 0));
			if (currentPos.y < bottomLeft.y - m_size) {
				m_lives.SubtractLife();
				if (m_waveEnding) {
					Finish();
				}
				else {
					ResetPos();
				}
				m_dyingSound.Play();
				m_explosion.Fire(currentPos);
			}
		}
	}

	void FixedUpdate() {
		if (m_state == State.Holding) {
			// The pull grows with the distance to m_vacuumEndT, and each axis is then scaled by a
			// random factor in [m_vacuumJiggle, 2 - m_vacuumJiggle], which averages 1. With the
			// defaults, an offset of (0.5,-0.2) becomes (5,-2) before a factor between 0.1 and 1.9
			// is applied.
			Vector2 force = m_vacuumEndT.position - transform.position;
			force *= m_vacuumMult;
			force.x *= Random.Range(m_vacuumJiggle, 2-m_vacuumJiggle);
			force.y *= Random.Range(m_vacuumJiggle, 2-m_vacuumJiggle);
			m_rigidbody.AddForce(force);
			// Jiggle out, jiggle in
			float jiggle = Mathf.Lerp(m_jiggleUp, -m_jiggleDown, m_spriteT.localScale.x/m_startScale.x);
			float r = Random.Range(jiggle, m_jiggleUp);
			m_spriteT.localScale += new Vector3(r, r, 0);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Only a Running target can be grabbed, and every new grab restarts the full hold time.
		if (m_state == State.Running) {
			m_state = State.Holding;
			m_holdTimer = m_holdTime;
			m_grabSound.Play();
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (m_state == State.Holding) {
			m_state = State.Running;
			// Restoring the scale undoes the jiggle applied while the target was held.
			m_spriteT.localScale = m_startScale;
		}
	}

	void ResetPos() {
		Vector3 min = m_camera.ScreenToWorldPoint(new Vector3(0, 0));
		min += new Vector3(m_size, -m_size, 0);
		Vector3 max = m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		max += new Vector3(-m_size, m_size, 0);
		m_state = State.Sleeping;
		m_sleepTimer = Random.Range(m_data.m_minWait, m_data.m_maxWait);
		m_transform.position = new Vector3(Random.Range(min.x, max.x), max.y, 0);
		m_spriteT.localScale = m_startScale;
		m_transform.Rotate(0, 0, Random.Range(0f, 360f));
		m_rigidbody.gravityScale = 0;
		m_rigidbody.velocity = Vector2.zero;
		// Never set an exact amount of angular velocity, otherwise you might have an asteroid stuck in one orientation
		// Always pick a random + or - velocity
		m_rigidbody.angularVelocity = Random.Range(-m_data.m_maxAngularVel, m_data.m_maxAngularVel);
	}
	
	void WaveEnding() {
		m_waveEnding = true;
	}

	//-----------------------------------------------API------------------------------------------//
	public void Reset(Wave.Target data) {
		m_data = data;
		m_waveEnding = false;
		m_explosion.Hide();
		ResetPos();
	}

	public void Finish() {
		// Parks the target one m_size left of and above the top-right screen corner, with all
		// motion cleared. Start uses the same spot but does not change the state.
		Vector3 pos = m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		pos.z = 0;
		pos += new Vector3(-m_size, m_size, 0);
		m_transform.position = pos;
		m_spriteT.localScale = m_startScale;
		m_rigidbody.velocity = Vector2.zero;
		m_rigidbody.angularVelocity = 0;
		m_rigidbody.gravityScale = 0;
		m_state = State.Finished;
	}
}
