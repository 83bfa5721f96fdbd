/*
 * Turns a GameObject about Z toward the mouse cursor, adding rotationOffset and writing Yrotation
 * into the Y angle. OnEnter and OnUpdate both dispatch on clamp: DoLookAtMouse limits the angle to
 * min and max, and DoLookAtMouseNoClamp does not. Each measures the cursor direction from the
 * object's screen position. With invertAim set, the vertical component is negated for an object
 * mirrored about Y.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2D Run'N Gun")]
    [Tooltip("Rotates a 2d Game Object on it's z axis so its forward vector points at Mouse Position. Additionally, you can clamp the rotation between two values.")]
	public class FreeAim : FsmStateAction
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
		Vector3 dir;
		Vector3 pos;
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
                DoLookAtMouse();
            }
            else
            {
                DoLookAtMouseNoClamp();
            }

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
            
            if (clamp)
            {
			DoLookAtMouse();

            }

            if (clamp == false)
            {

                DoLookAtMouseNoClamp();
            }


        }

		void DoLookAtMouse()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

            pos = Camera.main.WorldToScreenPoint(go.transform.position);
            dir = Input.mousePosition - pos;
            // aim is always the unmirrored cursor angle and selects the band below; angle and
            // angleV3 hold the value actually written.
            var aim = (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);

            if(invertAim == true)
            {
                angle = Mathf.Atan2(-dir.y, dir.x) * Mathf.Rad2Deg;
                angleV3 = angle + rotationOffset.Value;


                // With the defaults (max 60, min -10), aim from 90 to 120 pins the angle to max.
                // Above 120 the mirrored angle plus offset is used, so aim 150 gives angle -150.
                // Below -170 the mirrored angle is also used, and -170 to 0 pins to min. An aim
                // from 0 to 90, or exactly 120, leaves the rotation unchanged.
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
                // A cursor straight up gives 90, which with offset 0 is clamped to 60 under the
                // defaults; straight down gives -90, which is clamped to -10.
                angleV3 = Mathf.Clamp(angleV3, min.Value, max.Value);

                go.transform.localEulerAngles = new Vector3(0f, Yrotation.Value, angleV3);
            }

		}


		/// <summary>
		/// Uses the same direction math without limits: the z angle is the cursor angle plus
		/// rotationOffset, with y negated when invertAim is set.
		/// </summary>
		void DoLookAtMouseNoClamp()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

            pos = Camera.main.WorldToScreenPoint(go.transform.position);
            dir = Input.mousePosition - pos;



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
