/*
 * On the GameOver message, shows an unparented effect instance at the ship's position and
 * deactivates the ship; ResetShip reverses both. The instance is created hidden in Start and
 * destroyed with this component.
 */
using UnityEngine;

public class Ship : MonoBehaviour {
	//---------------------------------------------Editor-------------------------------------//
	public GameObject m_explosionPrefab;
	GameObject m_explosionInstance;
	//---------------------------------------------Methods------------------------------------//
	void Start() {
		m_explosionInstance = Instantiate(m_explosionPrefab) as GameObject;
		Transform t = m_explosionInstance.transform;
		t.parent = null;
		t.position = Vector2.zero;
		m_explosionInstance.SetActive(false);
	}
	
	void OnDestroy() {
		Destroy(m_explosionInstance);
	}

	//-------------------Messages--------------------//
	void GameOver() {
		//Game over is actually a blur over the ship
		m_explosionInstance.transform.position = transform.position;
		m_explosionInstance.SetActive(true);
		// Deactivating the GameObject hides the ship and stops all of its components until
		// ResetShip runs.
		gameObject.SetActive(false);
	}

	//-------------------API--------------------//
	public void ResetShip() {
		m_explosionInstance.SetActive(false);
		gameObject.SetActive(true);
	}

}
