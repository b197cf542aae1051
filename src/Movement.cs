/*
 * Moves the ship with forces from the first InControl device's stick, or from the arrow keys when
 * no device is connected. After each physics step it keeps the ship inside the camera view, whose
 * lower bound sits m_minYOffset of the screen height above the bottom edge. GameOver stops input
 * and motion. ResetGame puts the ship back at the position recorded in Start.
 */
using UnityEngine;
using InControl;

public class Movement : MonoBehaviour {
	//-----------------------------------------------Editor---------------------------------------//
	public Transform m_shipT;
	public Rigidbody2D m_rigidBody;
	public Camera m_camera;
	
	public float m_speed = 1.5f;
	public float m_minYOffset = 0.1f;
	//-----------------------------------------------State----------------------------------------//
	Vector3 m_startPos = Vector3.zero;
	bool m_gameOver;
	//-----------------------------------------------Methods--------------------------------------//
	void Start() {
		m_startPos = m_shipT.position;
	}

	InputDevice GetInputDevice() {
		if (0 < InputManager.Devices.Count) {
			return InputManager.Devices[0];
		}
		return null;
	}

	void FixedUpdate() {
		if (m_gameOver) {
			return;
		}

		float x = 0;
		float y = 0;
		InputDevice device = GetInputDevice();
		if (null != device) {
			InputUtils.GetStickXY(device, out x, out y);
		}
		else {
			// Opposite arrows cancel each other. A diagonal gives (1,1), which is not normalized,
			// so the diagonal keyboard force is about 1.41 times the force in a single direction.
			x -= Input.GetKey(KeyCode.LeftArrow) ? 1.0f : 0.0f;
			x += Input.GetKey(KeyCode.RightArrow) ? 1.0f : 0.0f;
			y -= Input.GetKey(KeyCode.DownArrow) ? 1.0f : 0.0f;
			y += Input.GetKey(KeyCode.UpArrow) ? 1.0f : 0.0f;
		}
		m_rigidBody.AddForce(m_speed * new Vector2(x, y));

		LimitPos();
	}

	void LimitPos() {
		Vector3 bottomLeft = m_camera.ScreenToWorldPoint(new Vector3(0, m_minYOffset * Screen.height, 0));
		Vector3 topRight = m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		
		Vector3 pos = m_shipT.position;
		// pos carries earlier corrections forward, so when both x and y are out of range, the
		// LimitY call also writes the already clamped x.
		if (pos.x < bottomLeft.x) {
			pos.x = bottomLeft.x;
			LimitX(pos);
		}

		if (pos.x > topRight.x) {
			pos.x = topRight.x;
			LimitX(pos);
		}
		
		if (pos.y < bottomLeft.y) {
			pos.y = bottomLeft.y;
			LimitY(pos);
		}
		
		if (pos.y > topRight.y) {
			pos.y = topRight.y;
			LimitY(pos);
		}
	}
	
	void LimitX(Vector3 pos) {
		m_shipT.position = pos;
		Vector2 vel = m_rigidBody.velocity;
		// Zeroing only the clamped axis stops the ship from pushing into the edge while still
		// letting it slide along the edge.
		vel.x = 0;
		m_rigidBody.velocity = vel;
	}
	
	void LimitY(Vector3 pos) {
		m_shipT.position = pos;
		Vector2 vel = m_rigidBody.velocity;
		vel.y = 0;
		m_rigidBody.velocity = vel;
	}
	
	void GameOver() {
		m_gameOver = true;
		m_rigidBody.velocity = Vector2.zero;
	}
	
	void ResetGame() {
		m_gameOver = false;
		m_shipT.position = m_startPos;
	}
}
