/*
 * Describes one wave with fields editable in the inspector: a difficulty rating, a duration in
 * seconds, and per-slot asteroid and target settings. WaveController passes these settings to its
 * pooled objects through Reset.
 */
using UnityEngine;

public class Wave : MonoBehaviour {
	public int m_difficulty;
	public float m_duration = 10f;
	/// <summary>
	/// The entry count sets how many pooled asteroids the controller activates, and entry i
	/// configures pool slot i.
	/// </summary>
	public Asteroid[] m_asteroids;
	public Target[] m_targets;
	
	[System.Serializable]
	public class Asteroid {
		public enum Size {
			Small
		};
		public Size m_size;
		public float m_minWait = 1f, m_maxWait = 10f;
		public float m_minAcc = 1f, m_maxAcc = 1f;
		public float m_minDrag = 10f, m_maxDrag = 10f;
		public float m_maxAngularVel = 45f;
		public float m_minScale = 0.75f, m_maxScale = 1.5f;
	}

	[System.Serializable]
	public class Target {
		public float m_minWait = 1f, m_maxWait = 10f;
		public float m_minAcc = 1f, m_maxAcc = 1f;
		public float m_minDrag = 10f, m_maxDrag = 10f;
		public float m_maxAngularVel = 45f;
	}

}
