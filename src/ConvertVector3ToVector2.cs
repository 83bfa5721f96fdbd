/*
 * Writes a Vector3 variable into a Vector2 variable as a PlayMaker action, on entering the state
 * and again on each update when everyFrame is set.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("2D Run'N Gun")]
	[Tooltip("Converts a Vector 3 value to a Vector 2")]
	public class ConvertVector3ToVector2 : FsmStateAction
	{
		public FsmVector3 vector3Variable;
		public FsmVector2 storeVector2;
		

		public bool everyFrame;
		
		public override void Reset()
		{
			vector3Variable = null;
			storeVector2 = null;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			Convert();
		}

		public override void OnUpdate()
		{
			Convert();
		}
		
		void Convert()
		{
			// The implicit Vector3-to-Vector2 conversion keeps x and y and drops z, so (1, 2, 3)
			// is stored as (1, 2).
			storeVector2.Value = vector3Variable.Value;
			// Converts once and finishes, unless everyFrame repeats it in OnUpdate.
			if (!everyFrame)
			{
				Finish();
			}
		}
		

	}
}
