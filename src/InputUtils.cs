/*
 * Provides two input helpers over InControl devices: a stick reading that prefers the left stick,
 * and a check for any pressed button on any device or any key on the keyboard.
 */
using UnityEngine;
using InControl;

public static class InputUtils {
	public static void GetStickXY(InputDevice device, out float x, out float y) {
		// Support both keyboards and WASD controllers
		InputControl leftX = device.GetControl(InputControlType.LeftStickX);
		InputControl leftY = device.GetControl(InputControlType.LeftStickY);
		InputControl rightX = device.GetControl(InputControlType.RightStickX);
		InputControl rightY = device.GetControl(InputControlType.RightStickY);
		
		InputControl xControl = leftX;
		InputControl yControl = leftY;
		// The right stick is used only when the left stick reads exactly 0 on both axes. For
		// example, left (0,0) with right (0.3,-1) yields (0.3,-1).
		if (0 == leftX.Value && 0 == leftY.Value) {
			xControl = rightX;
			yControl = rightY;
		}
		
		x = xControl.Value;
		y = yControl.Value;
	}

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
