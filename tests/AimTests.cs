/*
 * Checks the aim actions on a lone gun object, viewed by the main camera. Each test sets the
 * mouse, the fire axes or the buttons through Input. It then enters an FSM holding the action and
 * usually steps it once. Last it reads the gun's localEulerAngles y and z, where y shows the
 * mirrored aim and z the aim angle.
 */
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class AimTests : HostTest
{
	// The gun stands on the origin, which the main camera shows at (400, 300).
	private readonly GameObject gun;

	public AimTests()
	{
		MainCamera();
		this.gun = new GameObject("Gun");
	}

	/// <summary>
	/// Puts the mouse 100 pixels from the screen centre at the given angle; 40° gives about (476.6,
	/// 364.3).
	/// </summary>
	private static void MouseAt(float degrees)
	{
		double radians = degrees * Math.PI / 180.0;
		Input.mousePosition = new Vector3(400f + (float)(100.0 * Math.Cos(radians)), 300f + (float)(100.0 * Math.Sin(radians)), 0f);
	}

	/// <summary>
	/// Both angles are compared after rounding to three decimal places, so float error in the
	/// trigonometry does not fail a test.
	/// </summary>
	private void AssertRotation(float y, float z)
	{
		Assert.Equal(y, this.gun.transform.localEulerAngles.y, 3);
		Assert.Equal(z, this.gun.transform.localEulerAngles.z, 3);
	}

	/// <summary>
	/// Input keeps these values until they are set again, so each test that uses them sets both.
	/// </summary>
	private static void FireAxes(float horizontal, float vertical)
	{
		Input.SetAxis("HorizontalFire", horizontal);
		Input.SetAxis("VerticalFire", vertical);
	}

	[Fact]
	public void EightWayAimSnapsTowardTheMouse()
	{
		EightWayAim action = new EightWayAim();
		action.Reset();
		MouseAt(40f);
		Step(Enter(this.gun, action));
		// The mouse sits at 40°, yet z must be the 45° step, not the raw angle.
		this.AssertRotation(0f, 45f);
	}

	// The bands overlap and the last match wins; inverted, 0 to 90 matches none and leaves the rotation.
	[Theory]
	[InlineData(false, 80f, 0f, 90f)]
	[InlineData(false, 30f, 0f, 45f)]
	[InlineData(false, 10f, 0f, 0f)]
	[InlineData(false, -30f, 0f, -45f)]
	[InlineData(false, -80f, 0f, -90f)]
	[InlineData(true, 100f, 180f, 90f)]
	[InlineData(true, 140f, 180f, 45f)]
	[InlineData(true, 170f, 180f, 0f)]
	[InlineData(true, -100f, 180f, -90f)]
	[InlineData(true, -150f, 180f, -45f)]
	[InlineData(true, 45f, 7f, 7f)]
	public void EightWayAimBandsResolveInOrder(bool invertAim, float mouseDegrees, float y, float z)
	{
		// The 7° values act as a marker: a case that matches no band must leave them in place.
		this.gun.transform.localEulerAngles = new Vector3(0f, 7f, 7f);
		EightWayAim action = new EightWayAim();
		action.Reset();
		action.invertAim = invertAim;
		MouseAt(mouseDegrees);
		Step(Enter(this.gun, action));
		this.AssertRotation(y, z);
	}

	[Theory]
	[InlineData(false, 0f, -45f)]
	[InlineData(true, 180f, -90f)]
	public void EightWayAimMobileAimsWithTheFireAxesWhileFire1IsHeldAndTakesItsNeutralPoseOnRelease(bool invertAim, float y, float z)
	{
		EightWayAimMobile action = new EightWayAimMobile();
		action.Reset();
		action.invertAim = invertAim;
		FireAxes(1f, -1f);
		// Fire1 is pressed before entering, so it is already held when the action first runs.
		Input.SetButton("Fire1", true);
		Fsm fsm = Enter(this.gun, action);
		Step(fsm);
		this.AssertRotation(y, z);
		// On release, z must return to 0 while y keeps its 0° or 180°.
		Input.SetButton("Fire1", false);
		Step(fsm);
		this.AssertRotation(y, 0f);
	}

	[Fact]
	public void FreeAimTurnsTowardTheMouseWithinItsLimits()
	{
		FreeAim action = new FreeAim();
		action.Reset();
		MouseAt(30f);
		Step(Enter(this.gun, action));
		this.AssertRotation(0f, 30f);

		// Unclamped, a single aim on entering the state is free too.
		action.clamp = false;
		action.everyFrame = false;
		MouseAt(90f);
		// Entering with no Step means the 90° must come from the aim done on entry.
		Enter(this.gun, action);
		this.AssertRotation(0f, 90f);
	}

	// Clamped, z stays between min -10 and max 60; free, it follows the mouse; inverted, the bands
	// test the unmirrored aim and the mirrored angle is set.
	[Theory]
	[InlineData(true, false, 90f, 60f)]
	[InlineData(false, false, 90f, 90f)]
	[InlineData(false, true, 150f, -150f)]
	[InlineData(true, true, 100f, 60f)]
	[InlineData(true, true, 150f, -150f)]
	[InlineData(true, true, -100f, -10f)]
	public void FreeAimClampsOrFollowsFreely(bool clamp, bool invertAim, float mouseDegrees, float z)
	{
		FreeAim action = new FreeAim();
		action.Reset();
		action.clamp = clamp;
		action.invertAim = invertAim;
		// Yrotation follows invertAim, so the y that AssertRotation expects holds in every case.
		action.Yrotation = invertAim ? 180f : 0f;
		MouseAt(mouseDegrees);
		Step(Enter(this.gun, action));
		this.AssertRotation(invertAim ? 180f : 0f, z);
	}

	[Fact]
	public void FreeAimMobileAimsWithTheFireAxesWhileFire1IsHeldAndZeroesThemOnRelease()
	{
		FreeAimMobile action = new FreeAimMobile();
		action.Reset();
		action.Yrotation = 180f;
		FireAxes(0f, 1f);
		Input.SetButton("Fire1", true);
		Fsm fsm = Enter(this.gun, action);
		Step(fsm);
		this.AssertRotation(180f, 60f);
		Input.SetButton("Fire1", false);
		Step(fsm);
		this.AssertRotation(180f, 0f);
		// Releasing Fire1 must also reset the VerticalFire axis to 0, not only the rotation.
		Assert.Equal(0f, Input.GetAxisRaw("VerticalFire"));

		// Unclamped, a single aim on entering the state is free too.
		action.clamp = false;
		action.everyFrame = false;
		FireAxes(0f, 1f);
		Enter(this.gun, action);
		this.AssertRotation(180f, 90f);
	}

	[Theory]
	[InlineData(false, true, 0f, 45f)]
	[InlineData(false, false, 0f, 0f)]
	[InlineData(true, true, 180f, 45f)]
	[InlineData(true, false, 180f, 0f)]
	public void SimpleAimTiltsByUpAngleWhileFire2IsHeld(bool invertAim, bool fire2, float y, float z)
	{
		SimpleAim action = new SimpleAim();
		action.Reset();
		action.invertAim = invertAim;
		// Setting false on a button that is not held changes nothing, so GetButton stays false.
		Input.SetButton("Fire2", fire2);
		Step(Enter(this.gun, action));
		this.AssertRotation(y, z);
	}
}
