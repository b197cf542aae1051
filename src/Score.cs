/*
 * Keeps the score in a static field, so all Score components share it and GameController reads it
 * directly for the high score. AddScore updates the text; GameOver hides the text, and ResetGame
 * zeroes the score and shows it.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	//----------------------------------------Editor----------------------------------------//
	public UnityEngine.UI.Text m_text;
	
	public float m_width = 50f;
	public float m_height = 20f;
	//-----------------------------------------------State----------------------------------------//
	public static int m_score = 0;

	//-----------------------------------------------Methods--------------------------------------//
	public void AddScore(int score) {
		m_score += score;
		UpdateScoreUI();
	}

	//---------Messages--------//
	void GameOver() {
		m_text.gameObject.SetActive(false);
	}

	void ResetGame() {
		m_score = 0;
		m_text.gameObject.SetActive(true);
		UpdateScoreUI();
	}

	//-----------------------------------Private-----------------------------------------//
	void UpdateScoreUI() {
		m_text.text = "Score: " + m_score;
	}
}
