/*
 * Broadcasts a method-name message to each GameObject the scene search finds, and skips objects
 * that lack that method.
 */
using UnityEngine;

public static class Utils {
	public static void SendMessageToAll(string msg) {
		foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>()) {
			go.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
