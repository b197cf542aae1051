/*
 * Runs the top-level game state machine. Intro waits for any input, Running watches Lives.IsDead,
 * Dying waits m_deadWaitTime seconds, and GameOver waits for input to restart. Starting or
 * restarting broadcasts ResetGame through Utils.SendMessageToAll, and a death broadcasts GameOver.
 * Components such as Lives, Score and Turret define methods with those names.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	//-----------------------------------------------Enums-----------------------------------------//
	enum State {
		Intro = 0,
		Running,
		Dying,
		GameOver
	};
	//-----------------------------------------------Editor---------------------------------------//
	public Lives m_lives;
	public AudioSource m_gameOverSound;
	public AudioSource m_highscoreSound;
	public Popup m_popup;
	public Ship m_ship;

	public float m_deadWaitTime = 2.0f;
	//-----------------------------------------------State----------------------------------------//
	State m_state;
	/// <summary>
	/// Starts at -1 so that the first finished game always sets a high score, even with 0 points.
	/// </summary>
	int m_highscore = -1;
	float m_timer = -1;

	//-----------------------------------------------Methods--------------------------------------//
	void Update() {
		if (m_state == State.Intro) {
			UpdateIntro();
		}
		else if (m_state == State.Running) {
			UpdateRunning();
		}
		else if (m_state == State.Dying) {
			UpdateDying();
		}
		else if (m_state == State.GameOver) {
			UpdateGameOver();
		}
	}

	void UpdateIntro() {
		if (InputUtils.AnyButtonPressed()) {
			m_state = State.Running;
			Utils.SendMessageToAll("ResetGame");
		}
	}

	void UpdateRunning() {
		if (m_lives.IsDead) {
			m_state = State.Dying;
			m_timer = m_deadWaitTime;
			if (m_highscore < Score.m_score) {
				m_highscore = Score.m_score;
				m_highscoreSound.Play();
				m_popup.SetText("You scored " + m_highscore + "!\n\nNew High Score!");
			}
			else {
				m_popup.SetText("You scored " + Score.m_score + ".\n\nThe high score is " + m_highscore + ".");
			}
			Utils.SendMessageToAll("GameOver");
			m_gameOverSound.Play();
		}
	}

	void UpdateDying() {
		m_timer -= Time.deltaTime;
		// Input is not polled while Dying, so a press made at the moment of death cannot restart
		// the game before the button appears.
		if (0 >= m_timer) {
			m_popup.EnableButton();
			m_state = State.GameOver;
		}
	}

	void UpdateGameOver() {
		if (InputUtils.AnyButtonPressed()) {
			m_state = State.Running;
			// Ship deactivates its own GameObject on GameOver and has no ResetGame method, so it
			// is brought back with this direct call.
			m_ship.ResetShip();
			Utils.SendMessageToAll("ResetGame");
		}
	}
}
