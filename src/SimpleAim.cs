/*
 * Sets the target object's local rotation from whether Fire2 is held. Holding Fire2 tilts the
 * object by upAngle about z, and releasing it levels it to 0. With invertAim, the object is also
 * turned 180 degrees about y. The whole Euler set is overwritten on each call, so any other local
 * rotation on the object is discarded. The action runs on entry and then every frame unless
 * everyFrame is off.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{	
	[ActionCategory("2D Run'N Gun")]
	[Tooltip("Bi-directional aim. Forward and Up. Firing up is mapped to the 'Fire2' input.")]
	public class SimpleAim : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to rotate.")]
		public FsmOwnerDefault gameObject;

		/// <summary>
		/// The tilt is in degrees, limited to 0..90 by the slider, with a default of 45.
		/// </summary>
		[HasFloatSlider( 0, 90 )]
		public FsmFloat upAngle;

		public bool invertAim;
		private GameObject go;

		/// <summary>
		/// Reset does not touch this field, so it keeps the true given by its initializer unless it
		/// is set in the inspector.
		/// </summary>
		[Tooltip("Repeat every frame.")]
		public bool everyFrame = true;

		public override void Reset()
		{
			gameObject = null;
			upAngle = 45;
		}

		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);

			simpleAim ();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			// The target is resolved again each frame rather than reusing the one found in
			// OnEnter.
			go = Fsm.GetOwnerDefaultTarget(gameObject);

			simpleAim ();
		}

		void simpleAim()
		{
			if (invertAim) 
			{
				if (Input.GetButton("Fire2"))
				{
					// This forces x to 0 and y to 180. For example, an upAngle of 30 gives (0,
					// 180, 30).
					go.transform.localEulerAngles = new Vector3(0, 180f, upAngle.Value);
				}

				if(!Input.GetButton("Fire2"))
				{
					go.transform.localEulerAngles = new Vector3(0, 180f, 0f);
				}
			}

			if(!invertAim)
			{
				if (Input.GetButton("Fire2"))
				{
					// For example, an upAngle of 45 gives (0, 0, 45). Releasing Fire2 returns the
					// rotation to (0, 0, 0) on the next call.
					go.transform.localEulerAngles = new Vector3(0, 0, upAngle.Value);
				}

				if(!Input.GetButton("Fire2"))
				{
					go.transform.localEulerAngles = new Vector3(0, 0, 0f);
				}
			}
		}
	}
}
