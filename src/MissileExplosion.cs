/*
 * Plays its AudioSource when shown, then hides itself once both the sound and the particle system
 * have finished, which frees it for the missile's next hit.
 */
using UnityEngine;

public class MissileExplosion : MonoBehaviour {
	//-----------------------------------------------Editor---------------------------------------//
	public ParticleSystem m_ps;
	//-----------------------------------------------Methods--------------------------------------//
	void OnEnable() {
		audio.Play();
	}
	
	void Update() {
		// Check if we're done
		if (!audio.isPlaying && !m_ps.IsAlive()) {
			gameObject.SetActive(false);
		}
	}
}
