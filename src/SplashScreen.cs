using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the splash screen for at least m_waitTime while the game scene loads.
/// </summary>
public class SplashScreen : MonoBehaviour {
	//----------------------------------------------Editor----------------------------------------//
	public float m_waitTime = 2.0f;
	//----------------------------------------------State-----------------------------------------//
	private AsyncOperation loading;
	//-----------------------------------------------Methods--------------------------------------//
	void Awake() {
		Screen.showCursor = false;
		// Survives the scene load so the coroutine can finish and then destroy the splash screen.
		DontDestroyOnLoad(gameObject);
	}
	
	IEnumerator Start() {
		loading = Application.LoadLevelAsync("scene");
		
		// Set up a delay so we're on the splash screen for a little bit, because no one cares about load times
		yield return new WaitForSeconds(m_waitTime);
		// Because of the whole game redirect thing we have to wait for the game to wake up to exit the splash screen
		yield return loading;
		Destroy(gameObject);
	}
}
