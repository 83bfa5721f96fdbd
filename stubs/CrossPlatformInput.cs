// Stand-in for the CrossPlatformInput part of Unity's Standard Assets, which cannot be had here. Its
// touch and gamepad controls are not rebuilt: every call is handed on to the Input stand-in, which the
// host feeds.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name)
		{
			return Input.GetAxis(name);
		}

		public static float GetAxisRaw(string name)
		{
			return Input.GetAxisRaw(name);
		}

		public static bool GetButton(string name)
		{
			return Input.GetButton(name);
		}

		public static bool GetButtonDown(string name)
		{
			return Input.GetButtonDown(name);
		}

		public static bool GetButtonUp(string name)
		{
			return Input.GetButtonUp(name);
		}

		public static void SetAxisZero(string name)
		{
			Input.SetAxis(name, 0f);
		}
	}
}
