/*
 * Stores the straight-line world distance from a GameObject's position to a Vector3 variable in a
 * float variable, on entry and on every update when everyFrame is set.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2D Run'N Gun")]
    [Tooltip("Measures the Distance between a Game Object and Vector 3 value and stores it in a Float Variable.")]
    public class GetVector3Distance : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;

        [RequiredField]
		public FsmVector3 targetVector3;
		
		[RequiredField]
		public FsmFloat storeResult;

		public bool everyFrame;

		float distance;

		public override void Reset()
		{
			gameObject = null;
			targetVector3 = null;
	
			storeResult = null;
			everyFrame = true;
		}

		public override void OnEnter()
		{
			DoGetDistance();

			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoGetDistance();
		}

		void DoGetDistance()
		{
         // UseOwner measures from the FSM's owner; otherwise the distance is measured from the
         // GameObject held in the gameObject parameter.
         GameObject go = gameObject.OwnerOption == OwnerDefaultOption.UseOwner
                      ? Owner
                      : gameObject.GameObject.Value;  

          
			distance = Vector3.Distance(go.transform.position, targetVector3.Value);

			storeResult.Value = distance;
		}
	}
}
