/*
 * Keeps one instance of m_explosionPrefab, created unparented and hidden in Start. Fire moves it
 * to a point and shows it, Hide switches it off, and IsActive reports whether it is still showing.
 */
using UnityEngine;

public class AttachedExplosion : MonoBehaviour {
	//-----------------------------------------------Editor---------------------------------------//
	public GameObject m_explosionPrefab;
	GameObject m_explosionInstance;
	//-----------------------------------------------Methods--------------------------------------//
	void Start() {
		m_explosionInstance = Instantiate(m_explosionPrefab) as GameObject;
		Transform t = m_explosionInstance.transform;
		t.parent = null;
		t.position = Vector2.zero;
		m_explosionInstance.SetActive(false);
	}
	
	void OnDestroy() {
		// The instance has no parent, so it would outlive this object; it is destroyed here
		// instead.
		Destroy(m_explosionInstance);
	}
	
	public void Fire(Vector3 pos) {
		m_explosionInstance.transform.position = pos;
		m_explosionInstance.SetActive(true);
	}

	public void Hide() {
		m_explosionInstance.SetActive(false);
	}

	public bool IsActive() {
		return m_explosionInstance.activeSelf;
	}
}
