/*
 * Turns a GameObject about Z toward the direction of the HorizontalFire and VerticalFire
 * cross-platform axes, adding rotationOffset and using Yrotation as the Y angle. OnEnter aims
 * once. OnUpdate aims only while Fire1 is held, through DoLookAtStick when clamp is set (limited
 * to min and max) or DoLookAtStickNoClamp otherwise. On release the two axes are zeroed and the z
 * angle returns to 0. The go field is shared: the aim methods assign it and the release branch
 * reads it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2D Run'N Gun")]
    [Tooltip("Rotates a 2d Game Object on it's z axis based on two CrossPlatformInput axis(HorizontalFire and VerticalFire). Additionally, you can clamp the rotation between two values.")]
	public class FreeAimMobile : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to rotate.")]
		public FsmOwnerDefault gameObject;
		
		[Tooltip("Set the GameObject starting offset. In degrees. 0 if your object is facing right, 180 if facing left etc...")]
		public FsmFloat rotationOffset;

        [Tooltip("We rotate the Y axis to point toward our mouse so that we avoid the wonky flipped values of setting the scale to -1")]
		public FsmFloat Yrotation;

        [Tooltip("Toggles aim with clamping")]
        public bool clamp;

	
        public FsmFloat min;

        public FsmFloat max;

        [Tooltip("When we flip over the y axis when facing behind us, we need to invert the direction of the mouse pos y")]
        public bool invertAim;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame = true;

		GameObject go;


		private Vector3 lookAtPos;
		private Vector3 target;
		Vector2 dir;
		Vector2 pos;
		float angle;
		float angleV3;

		public override void Reset()
		{
			gameObject = null;
            rotationOffset = new FsmFloat { UseVariable = true };
			Yrotation = new FsmFloat { UseVariable = true };
            invertAim = false;
            
			everyFrame = true;
            min = -10;
            max = 60;
            clamp = true;

		}

		public override void OnEnter()
		{
            if (clamp)
            {
                DoLookAtStick();
            }
            else
            {
                DoLookAtStickNoClamp();
            }

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{

            if (CrossPlatformInputManager.GetButton("Fire1")) 
			{
            
            if (clamp)
            {
			DoLookAtStick();

            }

            if (clamp == false)
            {

                DoLookAtStickNoClamp();
            }
			}
			
			if (CrossPlatformInputManager.GetButton("Fire1") == false)
			{
				// SetAxisZero makes GetAxisRaw return 0 for these axes until new input updates
				// them.
				CrossPlatformInputManager.SetAxisZero("HorizontalFire");
				CrossPlatformInputManager.SetAxisZero("VerticalFire");

				dir = new Vector2(0, 0);
				// go was assigned by the aim call in OnEnter, clamped or not, and this branch relies on
				// that. Yrotation is kept so the facing is preserved.
				go.transform.localEulerAngles = new Vector3(0, Yrotation.Value, 0f);
				
			}


        }

		void DoLookAtStick()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

           
            // The raw axis values form the aim vector, which is logged on every call.
            dir = new Vector2(CrossPlatformInputManager.GetAxisRaw("HorizontalFire"), CrossPlatformInputManager.GetAxisRaw("VerticalFire"));
			Debug.Log(dir);

            // aim is the unmirrored stick angle and selects the band. A centred stick gives
            // Atan2(0, 0) = 0, which falls in no inverted band and so leaves the rotation as it
            // was.
            var aim = (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);

            if(invertAim == true)
            {
                angle = Mathf.Atan2(-dir.y, dir.x) * Mathf.Rad2Deg;
                angleV3 = angle + rotationOffset.Value;


                // With the defaults (max 60, min -10), a stick angle of 90 to 120 pins to max.
                // Above 120 the mirrored angle is used, so 150 gives -150 plus offset. Below -170
                // the mirrored angle is also used, and -170 to 0 pins to min.
                if (aim > 90 && aim < (180 - max.Value))
                {
                    angleV3 = max.Value;

                    go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);
                }

                if (aim > (180 - max.Value) && aim > 0)
                {
                    go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);
                }

               if (aim < 0 && aim < (-180 + Mathf.Abs(min.Value)))
                {
                    go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);
                }

               if (aim > -170 && aim < 0)
                {
                    angleV3 = min.Value;
                    go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);
                }



            }
            if (invertAim == false)
            {
                angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                angleV3 = angle + rotationOffset.Value;
                // A stick pushed up-left at 135 degrees with offset 0 is clamped to 60 under the
                // defaults; a centred stick gives the offset itself, clamped.
                angleV3 = Mathf.Clamp(angleV3, min.Value, max.Value);

                go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);
            }

		}

		/// <summary>
		/// In the unclamped variant, the z angle is the stick angle plus rotationOffset, with the
		/// vertical part negated when invertAim is set.
		/// </summary>
		void DoLookAtStickNoClamp()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

            dir = new Vector2(CrossPlatformInputManager.GetAxisRaw("HorizontalFire"), CrossPlatformInputManager.GetAxisRaw("VerticalFire"));
            



            if (invertAim == true)
            {
            angle = Mathf.Atan2(-dir.y, dir.x) * Mathf.Rad2Deg;
            angleV3 = angle + rotationOffset.Value;

            go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);
            }

            if (invertAim == false)
            {

                angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                angleV3 = angle + rotationOffset.Value;

                go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);


            }

        }


    }
}
