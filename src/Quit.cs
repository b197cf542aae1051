using UnityEngine;
using InControl;

public class Quit : MonoBehaviour {
	/// <summary>
	/// Both keys quit at once, with no confirmation.
	/// </summary>
	void Update() {
		// Check for escape OR Q
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q)) {
			Application.Quit();
		}
	}
}
