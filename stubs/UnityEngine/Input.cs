// Stand-in for Unity's Input: mouse position, mouse buttons, named buttons and keys as the Player sets them through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public static class Input
	{
		static readonly bool[] held = new bool[3];
		static readonly int[] changedFrame = { -1, -1, -1 };
		static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
		static readonly Dictionary<KeyCode, int> keysUp = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition => Engine.mousePosition;
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => held[button] && changedFrame[button] == Time.frameCount;
		public static bool GetMouseButtonUp(int button) => !held[button] && changedFrame[button] == Time.frameCount;
		/// <summary>
		/// A button name that was never pressed gives false here; Unity throws an ArgumentException
		/// for a button not set up in the Input Manager.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => buttons.TryGetValue(buttonName, out int f) && f == Time.frameCount;
		public static bool GetKeyUp(KeyCode key) => keysUp.TryGetValue(key, out int f) && f == Time.frameCount;

		// A change made between frames shows in the next frame.
		internal static void SetButton(int button, bool down)
		{
			if (held[button] == down) return;
			held[button] = down;
			changedFrame[button] = Time.frameCount + 1;
		}
		internal static void Press(string buttonName) => buttons[buttonName] = Time.frameCount + 1;
		internal static void PressKey(KeyCode key) => keysUp[key] = Time.frameCount + 1;
	}
}
