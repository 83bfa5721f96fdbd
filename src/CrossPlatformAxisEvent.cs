/*
 * Each frame, reads a horizontal and a vertical cross-platform axis, sorts the combined direction
 * into one of four 90-degree sectors (right, up, left, down) and sends that sector's FSM event.
 * When both axes read zero it sends the centered event and stops. When the chosen sector has no
 * event assigned, the if/else chain falls through to the any-direction event.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("CrossPlatformInput")]
	[Tooltip("Sends events based on the direction of Cross Platform Input Axis (Left/Right/Up/Down...).")]
	public class CrossPlatformAxisEvent : FsmStateAction
	{
		[Tooltip("Horizontal axis as defined in the Input Manager")]
		public FsmString horizontalAxis;

		[Tooltip("Vertical axis as defined in the Input Manager")]
		public FsmString verticalAxis;

		[Tooltip("Event to send if input is to the left.")]
		public FsmEvent leftEvent;

		[Tooltip("Event to send if input is to the right.")]
		public FsmEvent rightEvent;

		[Tooltip("Event to send if input is to the up.")]
		public FsmEvent upEvent;

		[Tooltip("Event to send if input is to the down.")]
		public FsmEvent downEvent;

		[Tooltip("Event to send if input is in any direction.")]
		public FsmEvent anyDirection;

		[Tooltip("Event to send if no axis input (centered).")]
		public FsmEvent noDirection;

		public override void Reset()
		{
			horizontalAxis = "Horizontal";
			verticalAxis = "Vertical";
			leftEvent = null;
			rightEvent = null;
			upEvent = null;
			downEvent = null;
			anyDirection = null;
			noDirection = null;
		}

		public override void OnUpdate()
		{
			// An empty axis name is treated as a zero reading instead of being looked up, so the
			// action can be used with only one axis.
			var h = horizontalAxis.Value != string.Empty ? CrossPlatformInputManager.GetAxis(horizontalAxis.Value) : 0;
			var v = verticalAxis.Value != string.Empty ? CrossPlatformInputManager.GetAxis(verticalAxis.Value) : 0;

			// Zero is tested exactly, so any nonzero reading, however small, counts as a
			// direction.
			if ((h * h + v * v).Equals(0))
			{
				if (noDirection != null)
				{
					Fsm.Event(noDirection);
				}
				return;
			}

			// Adding 45 degrees centres each sector on an axis. For example, h=0 and v=1 gives
			// 90+45=135, which is quadrant 1 (up), and h=-1 and v=0 gives 180+45=225, which is
			// quadrant 2 (left).
			var angle = Mathf.Atan2(v, h) * Mathf.Rad2Deg + 45;
			// Atan2 can return angles down to -180, so negative results are wrapped into 0..360.
			// For example, h=0 and v=-1 gives -90+45=-45, which wraps to 315, quadrant 3 (down).
			if (angle < 0)
			{
				angle += 360;
			}

			int quadrant = (int)(angle / 90);

			if (quadrant == 0 && rightEvent != null)
			{
				Fsm.Event(rightEvent);
			}
			else if (quadrant == 1 && upEvent != null)
			{
				Fsm.Event(upEvent);
			}
			else if (quadrant == 2 && leftEvent != null)
			{
				Fsm.Event(leftEvent);
			}
			else if (quadrant == 3 && downEvent != null)
			{
				Fsm.Event(downEvent);
			}
			else if (anyDirection != null)
			{
				Fsm.Event(anyDirection);
			}

		}
	}
}
