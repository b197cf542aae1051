using UnityEngine;
using InControl;

public static class InputUtils {
	/// <summary>
	/// Prefers the left stick; the right stick is read only when the left one is exactly at rest.
	/// </summary>
	public static void GetStickXY(InputDevice device, out float x, out float y) {
		// Support both keyboards and WASD controllers
		InputControl menuX = device.GetControl(InputControlType.LeftStickX);
		InputControl menuY = device.GetControl(InputControlType.LeftStickY);
		InputControl gameX = device.GetControl(InputControlType.RightStickX);
		InputControl gameY = device.GetControl(InputControlType.RightStickY);
		
		InputControl xControl = menuX;
		InputControl yControl = menuY;
		if (0 == menuX.Value && 0 == menuY.Value) {
			xControl = gameX;
			yControl = gameY;
		}
		
		x = xControl.Value;
		y = yControl.Value;
	}

	/// <summary>
	/// Checks every controller and then the keyboard, so any player can start or restart.
	/// </summary>
	public static bool AnyButtonPressed() {
		for (int i = 0; i < InputManager.Devices.Count; ++i) {
			InputDevice device = InputManager.Devices[i];
			if (device.AnyButton) {
				return true;
			}
		}
		if (Input.anyKey) {
			return true;
		}
		return false;
	}
}
