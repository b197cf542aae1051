// Replaces InControl's missing types, written from their callers in src/: controllers that the
// host attaches to InputManager.Devices and whose controls it sets between frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl {
	public enum InputControlType {
		LeftStickX, LeftStickY, RightStickX, RightStickY, LeftTrigger, RightTrigger, Action1
	}

	public static class InputManager {
		/// <summary>
		/// Empty until the host attaches a controller.
		/// </summary>
		public static List<InputDevice> Devices = new List<InputDevice>();
	}

	public class InputDevice {
		Dictionary<InputControlType, InputControl> m_controls = new Dictionary<InputControlType, InputControl>();

		/// <summary>
		/// Any control but the sticks is pressed.
		/// </summary>
		public bool AnyButton { get { return m_controls.Any(c => InputControlType.LeftTrigger <= c.Key && 0 != c.Value.Value); } }

		public InputControl GetControl(InputControlType type) {
			if (!m_controls.TryGetValue(type, out InputControl control)) {
				m_controls[type] = control = new InputControl();
			}
			return control;
		}
	}

	public class InputControl {
		float m_last;
		int m_frame = -1;

		public float Value { get; private set; }

		/// <summary>
		/// True only in the frame the control went from 0 to pressed.
		/// </summary>
		public bool WasPressed { get { return m_frame == Time.frameCount && 0 == m_last && 0 != Value; } }

		/// <summary>
		/// The host sets the value before the frame that reads it; it holds until set again.
		/// </summary>
		public void SetValue(float value) {
			m_last = Value;
			Value = value;
			m_frame = Time.frameCount;
		}
	}
}
