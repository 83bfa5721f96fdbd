/*
 * Picks a random 2D point inside a circle and writes it to both a Vector2 and a Vector3 variable.
 * The circle's centre is fromPosition, shifted by the owner object's position when one resolves,
 * and its radius is Multiplier. A point is picked once on entry and, when everyFrame is set, a
 * fresh one every frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2D Run'N Gun")]
	[Tooltip("Returns a random point inside a circle with a radius of 1. Use the Multiplier value to increase the radius of the circle")]
	public class RandomInsideUnitCircle : FsmStateAction
	{
		[Tooltip("Origin Point of the circle")]
		public FsmOwnerDefault fromGameObject;

		[Tooltip("Origin point of the circle")]
		public FsmVector2 fromPosition;

		[Tooltip("Multiply the radis of the circle by this float")]
		public FsmFloat Multiplier;

		[Tooltip("Store Vector3 value")]
		public FsmVector3 storeVector3;

		[Tooltip("Store Vector2 Value")]
		public FsmVector2 storeVector2;

		[Tooltip("Repeate every frame. Useful if the float variable is changing.")]
		public bool everyFrame;

		/// <summary>
		/// This is cached in OnEnter. It stays null when no object resolves, in which case
		/// fromPosition is used as an absolute point.
		/// </summary>
		Transform transform;

		Vector2 randomPoint;

		public override void Reset()
		{
			fromGameObject = null;
			fromPosition = null;
			// A multiplier of 1 keeps the unit radius.
			Multiplier = 1f;
			storeVector2 = null;
			storeVector3 = null;
		}

		public override void OnEnter()
		{
			var fromGo = Fsm.GetOwnerDefaultTarget(fromGameObject);
			if (fromGo != null)
			{
				transform = fromGo.transform;
			}

			DoRandomInsideUnitCircle();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoRandomInsideUnitCircle();
		}

		void DoRandomInsideUnitCircle()
		{
			// fromPosition acts as an offset from the object when there is one. For example, an
			// offset of (0,1) on an object at (4,2) centres the circle at (4,3).
			Vector2 circlePosition = fromPosition.Value;

			if (transform != null)
			{
				circlePosition.x += transform.position.x;
				circlePosition.y += transform.position.y;
			}

			// The result lies within distance Multiplier of the centre. For example, centre (4,3)
			// and Multiplier 5 gives a point no farther than 5 from (4,3). A Multiplier of 0
			// returns the centre itself.
			randomPoint = circlePosition + Random.insideUnitCircle * Multiplier.Value;
			storeVector2.Value = randomPoint;
			// Converting the Vector2 to a Vector3 sets z to 0.
			storeVector3.Value = randomPoint;
		}
	}
}
