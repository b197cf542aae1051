/*
 * A pooled projectile that Turret activates. It deactivates itself after m_lifeTime seconds or on
 * its first collision, which frees it for the next shot.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
	//-----------------------------------------------Editor---------------------------------------//
	public GameObject m_explosion;
	public Rigidbody2D m_rigidbody;
	public float m_lifeTime = 2f;
	//-----------------------------------------------State----------------------------------------//
	float m_timer;
	//-----------------------------------------------Methods--------------------------------------//
	void OnEnable() {
		// OnEnable runs each time the pool reactivates the missile, so every shot gets a full
		// lifetime.
		m_timer = m_lifeTime;
	}
	
	void Update() {
		m_timer -= Time.deltaTime;
		if (0 >= m_timer) {
			gameObject.SetActive(false);
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision) {
		Asteroid asteroid = collision.gameObject.GetComponent<Asteroid>();
		if (asteroid) {
			asteroid.Shoot();
		}
		
		// m_explosion is the explosion that Turret paired with this missile in its Start.
		m_explosion.transform.position = transform.position;
		m_explosion.SetActive(true);
		
		gameObject.SetActive(false);
	}
	
	void ResetGame() {
		gameObject.SetActive(false);
	}
}
