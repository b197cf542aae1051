/*
 * Slides a segment between a fraction of the local position it had in Awake and that full
 * position. For example, with max (0,4,0) and m_minExtension 0.5, extension 0 gives (0,2,0) and
 * 0.5 gives (0,3,0).
 */
using UnityEngine;

public class ArmSegment : MonoBehaviour {
	//-----------------------------------------------Editor---------------------------------------//
	public Transform m_transform;

	public float m_minExtension = 0.5f;
	//-----------------------------------------------State----------------------------------------//
	Vector3 m_maxPos = Vector3.zero;
	
	//-----------------------------------------------Methods--------------------------------------//
	void Awake() {
		m_maxPos = m_transform.localPosition;
	}
	
	public void SetExtention(float extension) {
		m_transform.localPosition = Vector3.Lerp(m_minExtension*m_maxPos, m_maxPos, extension);
	}
}
