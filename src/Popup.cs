/*
 * A message panel: SetText fills in the text and shows the panel, EnableButton reveals its button,
 * and the ResetGame message hides both. GameController shows the text at death and the button
 * after its wait.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	//----------------------------------------Editor----------------------------------------//
	public UnityEngine.UI.Text m_text;
	public GameObject m_button;
	//-----------------------------------------------Methods--------------------------------------//
	//---------Messages--------//
	void ResetGame() {
		m_button.SetActive(false);
		gameObject.SetActive(false);
	}
	//-----------------------------------Public-----------------------------------------//
	public void SetText(string text) {
		m_text.text = text;
		gameObject.SetActive(true);
	}

	public void EnableButton() {
		m_button.SetActive(true);
	}
}
