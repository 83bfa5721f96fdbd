/*
 * Checks the vector-producing actions and the SmartCamera component. Actions run through Enter and
 * Step and are judged by the FsmVector2, FsmVector3 or FsmFloat they store. Random points are
 * sampled over 200 frames and bounded by the largest distance seen. SmartCamera is driven by
 * sending Start and FixedUpdate messages by hand, with no state machine.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class ValueTests : HostTest
{
	[Fact]
	public void ConvertVector3ToVector2KeepsXAndYOnce()
	{
		ConvertVector3ToVector2 action = new ConvertVector3ToVector2();
		action.Reset();
		action.vector3Variable = new Vector3(1f, 2f, 3f);
		action.storeVector2 = new FsmVector2();
		Enter(new GameObject("Owner"), action);
		Assert.Equal(1f, action.storeVector2.Value.x);
		Assert.Equal(2f, action.storeVector2.Value.y);
		// With everyFrame off, the vector is converted once on entry and the action finishes.
		Assert.True(action.Finished);

		// everyFrame keeps the stored vector up to date.
		action.everyFrame = true;
		// The same instance is re-entered; a value changed after entry is picked up by the next
		// step.
		Fsm fsm = Enter(new GameObject("Owner"), action);
		action.vector3Variable.Value = new Vector3(4f, 5f, 6f);
		Step(fsm);
		Assert.Equal(new Vector2(4f, 5f), action.storeVector2.Value);
	}

	[Fact]
	public void GetVector3DistanceMeasuresFromTheOwnerOrTheGivenObject()
	{
		GameObject owner = new GameObject("Owner");
		GameObject other = new GameObject("Other");
		other.transform.position = new Vector3(3f, 4f, 0f);
		GetVector3Distance action = new GetVector3Distance();
		action.Reset();
		action.targetVector3 = new Vector3(3f, 4f, 12f);
		action.storeResult = new FsmFloat();
		Fsm fsm = Enter(owner, action);
		// The owner sits at the origin, so the distance to (3, 4, 12) is sqrt(9 + 16 + 144) = 13.
		// From the other object at (3, 4, 0) it is 12.
		Assert.Equal(13f, action.storeResult.Value, 4);
		action.gameObject = Target(other);
		Step(fsm);
		Assert.Equal(12f, action.storeResult.Value, 4);
	}

	[Fact]
	public void RandomInsideUnitCircleStaysWithinMultiplierOfTheOrigin()
	{
		GameObject owner = new GameObject("Owner");
		owner.transform.position = new Vector3(3f, 0f, 5f);
		RandomInsideUnitCircle action = new RandomInsideUnitCircle();
		action.Reset();
		action.fromPosition = new Vector2(1f, 1f);
		action.Multiplier = 2f;
		action.storeVector2 = new FsmVector2();
		action.storeVector3 = new FsmVector3();
		action.everyFrame = true;
		Fsm fsm = Enter(owner, action);
		float farthest = 0f;
		for (int i = 0; i < 200; i++)
		{
			Step(fsm);
			Vector2 point = action.storeVector2.Value;
			Assert.Equal(new Vector3(point.x, point.y, 0f), action.storeVector3.Value);
			// The centre (4, 1) is the owner's (3, 0) plus fromPosition (1, 1), with the owner's z
			// ignored. The Vector3 copy must equal the point with z 0.
			farthest = System.Math.Max(farthest, Vector3.Distance(point, new Vector3(4f, 1f, 0f)));
		}
		// Over 200 samples the farthest point should pass 1.5 but never exceed the multiplier 2.
		Assert.InRange(farthest, 1.5f, 2f);
	}

	[Fact]
	public void RandomInsideUnitSphereStaysWithinMultiplierOfTheOrigin()
	{
		GameObject owner = new GameObject("Owner");
		owner.transform.position = new Vector3(1f, 2f, 3f);
		RandomInsideUnitSphere action = new RandomInsideUnitSphere();
		action.Reset();
		action.fromPosition = new Vector3(0f, 0f, 1f);
		action.Multiplier = 3f;
		action.storeVector3 = new FsmVector3();
		action.everyFrame = true;
		Fsm fsm = Enter(owner, action);
		float farthest = 0f;
		for (int i = 0; i < 200; i++)
		{
			Step(fsm);
			// The centre (1, 2, 4) is the owner's (1, 2, 3) plus fromPosition (0, 0, 1).
			farthest = System.Math.Max(farthest, Vector3.Distance(action.storeVector3.Value, new Vector3(1f, 2f, 4f)));
		}
		Assert.InRange(farthest, 2f, 3f);
	}

	private static SmartCamera Follow(GameObject target)
	{
		GameObject go = new GameObject("Main Camera");
		go.transform.position = new Vector3(0f, 0f, -10f);
		SmartCamera smartCamera = go.AddComponent<SmartCamera>();
		smartCamera.target = target;
		// Start is sent by hand because nothing else starts the component here.
		go.SendMessage("Start");
		return smartCamera;
	}

	private static void FixedUpdates(SmartCamera smartCamera, int count)
	{
		for (int i = 0; i < count; i++)
		{
			smartCamera.gameObject.SendMessage("FixedUpdate");
		}
	}

	private static void AssertAt(SmartCamera smartCamera, float x, float y, float z)
	{
		Assert.Equal(x, smartCamera.transform.position.x, 2);
		Assert.Equal(y, smartCamera.transform.position.y, 2);
		Assert.Equal(z, smartCamera.transform.position.z, 2);
	}

	[Fact]
	public void SmartCameraFollowsItsTargetSmoothly()
	{
		GameObject target = new GameObject("Player");
		target.transform.position = new Vector3(4f, 2f, 0f);
		SmartCamera smartCamera = Follow(target);
		FixedUpdates(smartCamera, 10);
		// After 10 fixed updates the camera has moved toward x 4 but not arrived; after 300 more
		// it sits on the target and keeps z −10.
		Assert.InRange(smartCamera.transform.position.x, 0.1f, 3f);
		FixedUpdates(smartCamera, 300);
		AssertAt(smartCamera, 4f, 2f, -10f);
	}

	[Fact]
	public void SmartCameraRetargetsAnAxisOnlyPastItsWiggleAndKeepsWithinItsLimits()
	{
		GameObject target = new GameObject("Player");
		SmartCamera smartCamera = Follow(target);
		smartCamera.wiggleX = 1f;
		smartCamera.wiggleY = 1f;
		// The x offset of 0.5 is within the wiggle of 1, so x stays at 0. The y offset of 3 is
		// past it, so y follows to 3.
		target.transform.position = new Vector3(0.5f, 3f, 0f);
		FixedUpdates(smartCamera, 300);
		AssertAt(smartCamera, 0f, 3f, -10f);

		smartCamera.limitCamera = true;
		smartCamera.minX = -5f;
		smartCamera.maxX = 5f;
		smartCamera.minY = -1f;
		smartCamera.maxY = 2f;
		smartCamera.minZ = -20f;
		// With limits on, y is held to maxY 2, while z −10 is already within minZ −20.
		FixedUpdates(smartCamera, 300);
		AssertAt(smartCamera, 0f, 2f, -10f);
	}
}
