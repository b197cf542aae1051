/*
 * Holds the life count in a static field, so every Lives component shares one value, and shows it
 * in m_livesText. GameController polls IsDead, Target takes single lives, and Asteroid takes all
 * of them through Kill. ResetGame restores m_startLives and shows the text; GameOver hides it.
 */
using UnityEngine;

public class Lives : MonoBehaviour {
	//----------------------------------------Editor----------------------------------------//
	public UnityEngine.UI.Text m_livesText;
	public TextAnimation m_textAnim;
	
	public int m_startLives = 3;
	public float m_width = 50f;
	public float m_height = 20f;
	//-----------------------------------------------State----------------------------------------//
	public static int m_lives = 3;

	//-----------------------------------------------Properties-----------------------------------//
	public bool IsDead { get { return 0 >= m_lives; } }

	//-----------------------------------------------Methods--------------------------------------//
	public void SubtractLife() {
		// The count can go below 0 when this is called after death; IsDead still holds, because it
		// tests for 0 or less.
		m_lives--;
		UpdateLivesUI();
	}

	public void Kill() {
		m_lives = 0;
		UpdateLivesUI();
	}

	//---------Messages--------//
	void GameOver() {
		m_livesText.gameObject.SetActive(false);
	}

	void ResetGame() {
		m_lives = m_startLives;
		m_livesText.gameObject.SetActive(true);
		UpdateLivesUI();
	}

	//-----------------------------------Private-----------------------------------------//
	void UpdateLivesUI() {
		m_livesText.text = "Lives: " + m_lives;
	}
}
