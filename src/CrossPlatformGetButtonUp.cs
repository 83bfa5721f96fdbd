/*
 * Polls a named cross-platform button every frame. In a frame where it was released, the action
 * sends sendEvent. Every frame, it writes the result into storeResult.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("CrossPlatformInput")]
	[Tooltip("Sends an Event when a Button is released. Requires Standard Assets CrossPlatformInput.")]
	public class CrossPlatformGetButtonUp : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The name of the button. Set in the Unity Input Manager.")]
		public FsmString buttonName;

		[Tooltip("Event to send if the button is released.")]
		public FsmEvent sendEvent;

		[Tooltip("Set to True if the button is released.")]
		[UIHint(UIHint.Variable)]
		public FsmBool storeResult;

		public override void Reset()
		{
			// Fire1 is the default button name.
			buttonName = "Fire1";
			sendEvent = null;
			storeResult = null;
		}

		public override void OnUpdate()
		{
			var buttonUp = CrossPlatformInputManager.GetButtonUp(buttonName.Value);

			if (buttonUp)
			{
				Fsm.Event(sendEvent);
			}

			// This is written on every frame, so the variable drops back to false on any frame
			// without a release.
			storeResult.Value = buttonUp;
		}
	}
}
