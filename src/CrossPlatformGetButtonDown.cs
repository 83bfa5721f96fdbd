/*
 * Polls a named cross-platform button every frame. In a frame where it was pressed down, the
 * action sends sendEvent. Every frame, it writes the result into storeResult.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("CrossPlatformInput")]
	[Tooltip("Sends an Event when a Button is pressed. Requires Standard Assets CrossPlatformInput.")]
	public class CrossPlatformGetButtonDown : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The name of the button. Set in the Unity Input Manager.")]
		public FsmString buttonName;

		[Tooltip("Event to send if the button is pressed.")]
		public FsmEvent sendEvent;

		[Tooltip("Set to True if the button is pressed.")]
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
			var buttonDown = CrossPlatformInputManager.GetButtonDown(buttonName.Value);

			if (buttonDown)
			{
				Fsm.Event(sendEvent);
			}

			// This is written on every frame, including frames with no press, so the variable
			// reads true only in the frame of the press.
			storeResult.Value = buttonDown;
		}
	}
}
