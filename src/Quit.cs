using UnityEngine;
using InControl;

public class Quit : MonoBehaviour {
	/// <summary>
	/// Escape quits at once, with no confirmation.
	/// </summary>
	void Update() {
		// Check for escape
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
