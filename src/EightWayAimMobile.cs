/*
 * Snaps a GameObject's local rotation to fixed 45-degree steps from the HorizontalFire and
 * VerticalFire cross-platform axes. OnEnter aims once. OnUpdate aims only while Fire1 is held and
 * otherwise resets the rotation to z 0, keeping Y at 180 when invertAim is set. _8WayAim turns the
 * axis pair into an angle and picks the rotation through ordered threshold checks.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2D Run'N Gun")]
    [Tooltip("Eight directional aim by 45 degrees in every direction. This requires two crossplatform input axis. One called HorizontalFire and VerticalFire")]
	public class EightWayAimMobile : FsmStateAction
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
			// This lookup happens here because the release branch below uses go without calling
			// _8WayAim.
			go = Fsm.GetOwnerDefaultTarget(gameObject);
            
            if (CrossPlatformInputManager.GetButton("Fire1")) 
			{
				_8WayAim();
			}

			
			// Releasing Fire1 drops the aim back to level each frame, so no angle from the last
			// stick position is kept.
			if (CrossPlatformInputManager.GetButton("Fire1") == false)
			{
				if (invertAim == false)
				{
					go.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				}
				
				if (invertAim == true) 
				{
					go.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				}
			}
		}

		void _8WayAim() 
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
            // Raw axis values give the stick direction, and Atan2 turns it into degrees, with 0
            // right and 90 up. With both axes at 0, Atan2 returns 0.
            dir = new Vector2(CrossPlatformInputManager.GetAxisRaw("HorizontalFire"), CrossPlatformInputManager.GetAxisRaw("VerticalFire"));
            angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            // Later matches overwrite earlier ones: 30 gives 45, 80 and anything above 67 give 90,
            // 10 and a centred stick give 0, -30 gives -45, and -100 gives -90.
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
            

            // The same pattern applies with Y at 180: 100 gives 90, 130 gives 45, 160 gives 0, -30
            // gives -90 and -140 gives -45. Angles from 0 to 90, a centred stick included, keep
            // the previous rotation.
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
