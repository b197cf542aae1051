/*
 * Runs the wave loop. While a wave runs, the controller counts down its duration, then broadcasts
 * WaveEnding and waits until every pooled asteroid and target reports finished. It then advances a
 * progress index that selects a difficulty range and picks a random wave within that range.
 */
using UnityEngine;
using System.Collections;

public class WaveController : MonoBehaviour {

	[System.Serializable]
	public class ProgressWave {
		public int m_minDifficulty, m_maxDifficulty;
	};

	/// <summary>
	/// Indexed by m_progress; each entry gives an inclusive difficulty range for candidate waves.
	/// </summary>
	public ProgressWave[] m_progressWaves;
	public Wave[] m_waves;
	public Asteroid[] m_asteroids;
	public Target[] m_targets;

	private int m_progress = 0;
	private Wave m_currentWave;
	private float m_waveTimer;
	/// <summary>
	/// Defaults to Waiting, in which Update does nothing until ChooseWave first runs.
	/// </summary>
	private State m_state;

	private enum State {
		Waiting, Running, Ending
	};

	public int GetProgress() {
		return m_progress;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_state == State.Running) {
			UpdateRunning();
		} else if (m_state == State.Ending) {
			UpdateEnding();
		}
	}

	void UpdateRunning() {
		m_waveTimer -= Time.deltaTime;
		if (0f >= m_waveTimer) {
			m_state = State.Ending;
			Utils.SendMessageToAll("WaveEnding");
		}
	}

	private void UpdateEnding() {
		// Checked every frame, so the wave stays in Ending until the last pooled object finishes.
		bool goToNextWave = AllTargetsFinished() && AllAsteroidsFinished();
		if (goToNextWave) {
			m_progress++;
			// Clamps at the last entry: with 3 entries, progress goes 0, 1, 2, 2, so the hardest
			// range repeats.
			m_progress = Mathf.Min(m_progress, m_progressWaves.Length - 1);
			ChooseWave();
		}
	}

	private bool AllTargetsFinished() {
		for (int i = 0; i < m_targets.Length; i++) {
			if (!m_targets[i].IsFinished) {
				return false;
			}
		}
		return true;
	}

	private bool AllAsteroidsFinished() {
		for (int i = 0; i < m_asteroids.Length; i++) {
			if (!m_asteroids[i].IsFinished) {
				return false;
			}
		}
		return true;
	}

	private void ChooseWave() {
		m_state = State.Running;
		int minDifficulty = m_progressWaves[m_progress].m_minDifficulty;
		int maxDifficulty = m_progressWaves[m_progress].m_maxDifficulty;
		ArrayList possibleWaves = new ArrayList();
		for (int i = 0; i < m_waves.Length; i++) {
			int difficulty = m_waves[i].m_difficulty;
			if (minDifficulty <= difficulty && difficulty <= maxDifficulty) {
				possibleWaves.Add(m_waves[i]);
			}
		}
		if (0 < possibleWaves.Count) {
			// The integer overload excludes the upper bound, so every candidate index can be
			// picked.
			int idx = Random.Range(0, possibleWaves.Count);
			m_currentWave = possibleWaves[idx] as Wave;
		} else {
			Debug.LogError("No possible wave found!");
			// Falls back to the last listed wave when no wave's difficulty fits the range.
			m_currentWave = m_waves[m_waves.Length - 1];
		}
		m_waveTimer = m_currentWave.m_duration;

		// Pool arrays must be at least as long as the wave's lists.
		for (int i = 0; i < m_currentWave.m_asteroids.Length; i++) {
			m_asteroids[i].Reset(m_currentWave.m_asteroids[i]);
		}
		// Unused slots are finished so that the ending check does not wait on them.
		for (int i = m_currentWave.m_asteroids.Length; i < m_asteroids.Length; i++) {
			m_asteroids[i].Finish();
		}

		for (int i = 0; i < m_currentWave.m_targets.Length; i++) {
			m_targets[i].Reset(m_currentWave.m_targets[i]);
		}
		for (int i = m_currentWave.m_targets.Length; i < m_targets.Length; i++) {
			m_targets[i].Finish();
		}
	}

	private void ResetGame() {
		m_progress = 0;
		ChooseWave();
	}

}
