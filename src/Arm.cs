/*
 * Steers and extends an arm from the second InControl device, or from the keyboard when fewer than
 * two devices are connected. Each physics step turns m_armT, adds the trigger or key difference to
 * m_extension, clamps it to 0..1 and passes it to every ArmSegment. GameOver stops all input
 * handling. ResetGame restores the rotation captured in Awake and sets the extension to
 * m_startExtenion.
 */
using UnityEngine;
using InControl;

public class Arm : MonoBehaviour {
	//-----------------------------------------------Editor---------------------------------------//
	public float m_startExtenion;
	public Transform m_armT;
	public ArmSegment[] m_armSegments;

	public float m_turretSpeed = 2.0f;
	public float m_armSpeed = 0.01f;
	
	//-----------------------------------------------State----------------------------------------//
	Quaternion m_startAngle = Quaternion.identity;
	float m_extension;
	bool m_gameOver;
	
	//-----------------------------------------------Methods--------------------------------------//
	void Awake() {
		m_startAngle = m_armT.rotation;
	}
	
	/// <summary>
	/// Devices are indexed from zero, so this needs at least two connected devices.
	/// </summary>
	InputDevice GetInputDevice() {
		if (1 < InputManager.Devices.Count) {
			return InputManager.Devices[1];
		}
		return null;
	}
	
	void FixedUpdate() {
		if (m_gameOver) {
			return;
		}
		InputDevice device = GetInputDevice();
		if (null != device) {
			float x = 0;
			float y = 0;
			InputUtils.GetStickXY(device, out x, out y);
			float dir = GetDir(x, y);
			
			m_armT.Rotate(Vector3.forward, m_turretSpeed*dir);
			
			InputControl r = device.GetControl(InputControlType.RightTrigger);
			InputControl l = device.GetControl(InputControlType.LeftTrigger);
			// At the default 0.01, a fully held right trigger takes 100 physics steps to go from 0
			// to 1.
			m_extension += m_armSpeed*(r.Value - l.Value);
			m_extension = Mathf.Clamp01(m_extension);
		}
		else {
			float dir = 0;
			if (Input.GetKey(KeyCode.J) || Input.GetKey(KeyCode.Q)) {
				dir += 1;
			}
			if (Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.E)) {
				dir -= 1;
			}
			m_armT.Rotate(Vector3.forward, m_turretSpeed*dir);
			
			float r = (Input.GetKey(KeyCode.I) || Input.GetKey(KeyCode.R)) ? 1f : 0f;
			float l = (Input.GetKey(KeyCode.K) || Input.GetKey(KeyCode.F)) ? 1f : 0f;
			m_extension += m_armSpeed*(r - l);
			m_extension = Mathf.Clamp01(m_extension);
		}
		SetExtension(m_extension);
	}

	void SetExtension(float extension) {
		m_extension = extension;
		for (int i = 0; i < m_armSegments.Length; ++i) {
			m_armSegments[i].SetExtention(m_extension);
		}
	}
	
	/// <summary>
	/// Example with m_armT.right at (1,0): a stick pushed left gives dot 1 and val -2, clamped to
	/// -1 for full speed, while a unit stick with dot 0.25 gives half speed. Turning stops where
	/// the stick and the right axis are perpendicular.
	/// </summary>
	float GetDir(float x, float y) {
		if (0 != x || 0 != y) {
			Vector3 dir = new Vector3(x, y, 0);
			dir.Normalize();
			float dot = Vector3.Dot(dir, -m_armT.right);
			float val = -2*dot;
			
			return Mathf.Clamp(val, -1.0f, 1.0f);
		}
		return 0;
	}
	
	void GameOver() {
		m_gameOver = true;
	}
	
	void ResetGame() {
		m_gameOver = false;
		m_armT.rotation = m_startAngle;
		SetExtension(m_startExtenion);
	}
}
