/*
 * Picks a random 3D point inside a sphere and writes it to a Vector3 variable. The sphere's centre
 * is fromPosition, shifted by the owner object's world position when one resolves, and its radius
 * is Multiplier. A point is picked once on entry and, when everyFrame is set, a fresh one every
 * frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2D Run'N Gun")]
	[Tooltip("Returns a random point inside a sphere with a radius of 1. Use the Multiplier value to increase the radius of the sphere.")]
	public class RandomInsideUnitSphere : FsmStateAction
	{
		[Tooltip("Origin Point of the circle")]
		public FsmOwnerDefault fromGameObject;

		[Tooltip("Origin point of the circle")]
		public FsmVector3 fromPosition;

		[Tooltip("Multiply the radis of the circle by this float")]
		public FsmFloat Multiplier;

		[Tooltip("Store Vector3 value")]
		public FsmVector3 storeVector3;


		[Tooltip("Repeate every frame. Useful if the float variable is changing.")]
		public bool everyFrame;

		/// <summary>
		/// This is cached in OnEnter. It stays null when no object resolves, so the centre is then
		/// fromPosition alone.
		/// </summary>
		Transform transform;

		Vector3 randomPoint;

		public override void Reset()
		{
			fromGameObject = null;
			// This field gets a new instance rather than null, so fromPosition.Value can be read
			// even when nothing is assigned.
			fromPosition = new FsmVector3 { UseVariable = true };
			Multiplier = 1f;
			storeVector3 = null;

		}

		public override void OnEnter()
		{
			var fromGo = Fsm.GetOwnerDefaultTarget(fromGameObject);
			if (fromGo != null)
			{
				transform = fromGo.transform;
			}

			DoRandomInsideUnitSphere();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoRandomInsideUnitSphere();
		}

		void DoRandomInsideUnitSphere()
		{
			Vector3 spherePosition = fromPosition.Value;

			if (transform != null)
			{
				// All three axes of the object's position are added. For example, an offset of
				// (0,1,0) on an object at (4,0,2) centres the sphere at (4,1,2).
				spherePosition.x += transform.position.x;
				spherePosition.y += transform.position.y;
				spherePosition.z += transform.position.z;
			}

			// The distance from the centre is at most |Multiplier|. A negative multiplier only
			// mirrors the point through the centre, and 0 returns the centre itself.
			randomPoint = spherePosition + Random.insideUnitSphere * Multiplier.Value;
			storeVector3.Value = randomPoint;
		}
	}
}
