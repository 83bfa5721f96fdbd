/*
 * Snaps a GameObject's local rotation to fixed 45-degree steps chosen from where the mouse sits
 * relative to the object on screen. OnEnter and OnUpdate both call _8WayAim, which measures the
 * mouse angle and overwrites localEulerAngles. With invertAim set, the object is also turned 180
 * degrees about Y and a separate set of angle bands is used. Without everyFrame the action
 * finishes after the first aim.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2D Run'N Gun")]
    [Tooltip("Eight directional aim by 45 degrees in every direction based on mouse input.")]
	public class EightWayAim : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to rotate.")]
		public FsmOwnerDefault gameObject;
		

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
		}

		public override void OnEnter()
		{
			_8WayAim();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			_8WayAim();



		}

		void _8WayAim() 
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
            // Projecting the object into screen space lets it be compared with
            // Input.mousePosition; Atan2 then gives degrees in (-180, 180], with 0 pointing right
            // and 90 up.
            pos = Camera.main.WorldToScreenPoint(go.transform.position);
            dir = Input.mousePosition - pos;
            angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            // The checks run in order and later matches overwrite earlier ones: 30 gives 45, 80
            // gives 90, 10 gives 0, -30 gives -45, -100 gives -90, and any angle above 67 gives
            // 90. An angle of exactly 22 matches nothing and leaves the rotation as it was.
            if (invertAim == false)
            {
                    if (angle > 22f)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 0, 45f);
                    }
                    
                    if (angle > 67f)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 0, 90f);
                    }
                    
                    if (angle < 22f)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    
                    if (angle < -22f)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 0, -45f);
                    }

                    if (angle < -67f)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 0, -90f);
                    }

            }
            

            // The same last-match-wins pattern applies with Y at 180: 100 gives 90, 130 gives 45,
            // 160 gives 0, -30 gives -90 and -140 gives -45. Angles from 0 to 90, or one such as
            // 157, match nothing and keep the previous rotation.
            if (invertAim == true)
            {
                    if (angle > 90 && angle < 156)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 180, 45f);
                    }

                    if (angle > 90 && angle < 122)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 180, 90f);
                    }

                   if (angle > 158)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }

                   if (angle < 0 && angle > -158)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 180, -45f);
                    }

                   if (angle < 0 && angle > -136)
                    {
                        go.transform.localEulerAngles = new Vector3(0, 180, -90f);
                    }

            }


        }
                    
    }
}
