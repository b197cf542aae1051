/*
 * Drives one falling hazard through a cycle. Reset stores the wave data and parks the asteroid
 * asleep above the screen; after a random wait it falls with a random gravity scale and drag. The
 * cycle ends when it leaves the bottom, is shot, or touches something. Leaving the bottom or being
 * shot restarts the cycle, unless the WaveEnding message has arrived, in which case Finish parks
 * it below the bottom-left corner. Touching something ends the game. IsFinished also waits for the
 * attached explosion to go inactive.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour {
	//-----------------------------------------------Enums-----------------------------------------//
	enum State {
		Sleeping = 0,
		Running,
		Finished
	};
	//-----------------------------------------------Editor---------------------------------------//
	public Camera m_camera;
	public Transform m_transform;
	public Rigidbody2D m_rigidbody;
	public Lives m_lives;
	public Score m_score;
	public GameObject m_collision;
	public AttachedExplosion m_explosion;
	
	public float m_size = 1.0f;
	public float m_minYOffset = 0.1f;
	public int m_asteroidScore = 1;
	//-----------------------------------------------State----------------------------------------//
	State m_state = State.Finished;
	Vector3 m_startPos;
	float m_sleepTimer = 0.0f;
	bool m_waveEnding;

	Wave.Asteroid m_data;

	//-----------------------------------------------Properties-----------------------------------//
	public bool IsFinished { get { return m_state == State.Finished && !m_explosion.IsActive(); } }

	//-----------------------------------------------Methods--------------------------------------//
	void Start() {
		Finish();
	}

	void Update() {
		// See if we should start moving and be active
		if (m_state == State.Sleeping) {
			m_sleepTimer -= Time.deltaTime;
			// Go, go go!
			if (0.0f >= m_sleepTimer) {
				m_state = State.Running;
				// m_collision is active only while Running; ResetPos and Finish switch it off.
				m_collision.SetActive(true);
				// Gravity stays 0 while the asteroid sleeps, so its fall only begins here.
				m_rigidbody.gravityScale = Random.Range(m_data.m_minAcc, m_data.m_maxAcc);
				m_rigidbody.drag = Random.Range(m_data.m_minDrag, m_data.m_maxDrag);
			}
		}
		// Check to see if we're off screen
		else if (m_state == State.Running) {
			// The bottom bound is raised by m_minYOffset of the screen height. With a 600-pixel
			// screen and 0.1 it is row 60, and the asteroid counts as gone once it is more than
			// m_size below that row.
			Vector3 bottomLeft = m_camera.ScreenToWorldPoint(new Vector3(0, m_minYOffset * Screen.height, 0));
			Vector3 currentAstrPos = m_transform.position;
			if (currentAstrPos.y < bottomLeft.y - m_size) {
				// Falling past the bottom costs no life; only the explosion is shown.
				m_explosion.Fire(currentAstrPos);
				if (m_waveEnding) {
					Finish();
				}
				else {
					 ResetPos();
				}
			}
		}
	}

	void OnCollisionEnter2D() {
		m_explosion.Fire(m_transform.position);
		// Any collision ends the run at once, because Kill sets lives to 0 rather than taking one.
		m_lives.Kill();
		Finish();
	}

	void ResetPos() {
		Vector3 min = m_camera.ScreenToWorldPoint(new Vector3(0, 0));
		// min and max are the screen corners pushed out by m_size, so the asteroid respawns just
		// above the top edge, at a random x inset by m_size from each side.
		min += new Vector3(m_size, -m_size, 0);
		Vector3 max = m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		max += new Vector3(-m_size, m_size, 0);

		m_state = State.Sleeping;
		m_collision.SetActive(false);
		m_sleepTimer = Random.Range(m_data.m_minWait, m_data.m_maxWait);
		m_transform.position = new Vector3(Random.Range(min.x, max.x), max.y, 0);
		m_transform.Rotate(0, 0, Random.Range(0f, 360f));
		float scale = Random.Range(m_data.m_minScale, m_data.m_maxScale);
		m_transform.localScale = new Vector3(scale, scale, 0);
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
	public void Reset(Wave.Asteroid data) {
		// Clearing the flag lets the asteroid recycle again, and hiding a leftover explosion keeps
		// IsFinished from being held up.
		m_data = data;
		m_waveEnding = false;
		m_explosion.Hide();
		ResetPos();
	}

	public void Shoot() {
		// Missile calls this on a hit; it awards m_asteroidScore, then either recycles or parks
		// the asteroid.
		m_score.AddScore(m_asteroidScore);
		if (m_waveEnding) {
			Finish();
		}
		else {
			ResetPos();
		}
	}

	public void Finish() {
		m_state = State.Finished;
		m_collision.SetActive(false);
		// Parks the asteroid one m_size right of and below the bottom-left screen corner, with
		// motion and gravity cleared so it stays there.
		Vector3 pos = m_camera.ScreenToWorldPoint(new Vector3(0, 0));
		pos.z = 0;
		pos += new Vector3(m_size, -m_size, 0);
		m_transform.position = pos;
		m_rigidbody.velocity = Vector2.zero;
		m_rigidbody.angularVelocity = 0;
		m_rigidbody.gravityScale = 0;
	}
}
