/*
 * Drives each cross-platform input action through its own state machine. A test sets axis values
 * or button states on the static Input, enters the action's state with one empty state per event
 * name, steps frames, and then reads either the active state name or the variable the action
 * wrote. A sent event shows up as the state of the same name becoming active.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class CrossPlatformInputTests : HostTest
{
	/// <summary>
	/// Starts from Reset defaults. Without direction events only anyDirection and noDirection are
	/// set, so a moved stick can only lead to the "any" state. Each event name matches a state name
	/// passed to Enter.
	/// </summary>
	private static CrossPlatformAxisEvent AxisEvent(bool withDirectionEvents)
	{
		CrossPlatformAxisEvent action = new CrossPlatformAxisEvent();
		action.Reset();
		if (withDirectionEvents)
		{
			action.leftEvent = new FsmEvent("left");
			action.rightEvent = new FsmEvent("right");
			action.upEvent = new FsmEvent("up");
			action.downEvent = new FsmEvent("down");
		}
		action.anyDirection = new FsmEvent("any");
		action.noDirection = new FsmEvent("none");
		return action;
	}

	/// <summary>
	/// Each row leans the stick mostly along one axis, and the rows expect the larger magnitude to
	/// pick the direction: (1, 0.2) is right and (0.2, 1) is up.
	/// </summary>
	[Theory]
	[InlineData(1f, 0.2f, "right")]
	[InlineData(-1f, -0.3f, "left")]
	[InlineData(0.2f, 1f, "up")]
	[InlineData(0f, -1f, "down")]
	public void AxisEventSendsTheStickDirection(float horizontal, float vertical, string expected)
	{
		GameObject owner = new GameObject("Owner");
		Fsm fsm = Enter(owner, AxisEvent(true), "left", "right", "up", "down", "any", "none");
		Input.SetAxis("Horizontal", horizontal);
		Input.SetAxis("Vertical", vertical);
		Step(fsm);
		Assert.Equal(expected, fsm.ActiveStateName);
	}

	[Fact]
	public void AxisEventSendsNoDirectionWhenCenteredAndAnyDirectionWithoutItsOwnEvent()
	{
		GameObject owner = new GameObject("Owner");
		// No axis is set after the constructor resets the inputs, so the stick is centered.
		Fsm centered = Enter(owner, AxisEvent(true), "left", "right", "up", "down", "any", "none");
		Step(centered);
		Assert.Equal("none", centered.ActiveStateName);

		// The same owner serves a second machine that only has "any" and "none" to go to.
		Fsm any = Enter(owner, AxisEvent(false), "any", "none");
		Input.SetAxis("Horizontal", -1f);
		Step(any);
		Assert.Equal("any", any.ActiveStateName);
	}

	[Fact]
	public void GetAxisStoresTheAxisTimesTheMultiplierEveryFrame()
	{
		CrossPlatformGetAxis action = new CrossPlatformGetAxis();
		action.Reset();
		action.axisName = "Horizontal";
		action.multiplier = 10f;
		action.store = new FsmFloat();
		Input.SetAxis("Horizontal", 0.5f);
		Fsm fsm = Enter(new GameObject("Owner"), action);
		// Enter already runs the entry frame, so 0.5 × 10 = 5 is stored before any Step; the step
		// then stores −0.25 × 10 = −2.5.
		Assert.Equal(5f, action.store.Value);
		Input.SetAxis("Horizontal", -0.25f);
		Step(fsm);
		Assert.Equal(-2.5f, action.store.Value);
	}

	[Fact]
	public void GetAxisRawStoresTheRawAxisScaledOrUnscaledWhenTheMultiplierIsNone()
	{
		CrossPlatformGetAxisRaw action = new CrossPlatformGetAxisRaw();
		action.Reset();
		action.axisName = "Vertical";
		action.multiplier = 3f;
		action.store = new FsmFloat();
		action.everyFrame = false;
		Input.SetAxis("Vertical", -1f);
		Enter(new GameObject("Owner"), action);
		// With everyFrame off, the action reads once on entry and finishes: −1 × 3 = −3.
		Assert.Equal(-3f, action.store.Value);
		Assert.True(action.Finished);

		// A multiplier marked UseVariable counts as none, so the same instance, re-entered, stores
		// the raw −1 unscaled.
		action.multiplier = new FsmFloat { UseVariable = true };
		Enter(new GameObject("Owner"), action);
		Assert.Equal(-1f, action.store.Value);
	}

	[Fact]
	public void GetButtonDownSendsItsEventAndSetsTheBoolOnlyInThePressFrame()
	{
		CrossPlatformGetButtonDown action = new CrossPlatformGetButtonDown();
		action.Reset();
		action.storeResult = new FsmBool();
		Fsm fsm = Enter(new GameObject("Owner"), action);
		// The press comes after entry, so the first Step is the press frame; on the next Step the
		// button is still held and the bool drops back to false.
		Input.SetButton("Fire1", true);
		Step(fsm);
		Assert.True(action.storeResult.Value);
		Step(fsm);
		Assert.False(action.storeResult.Value);

		action.sendEvent = new FsmEvent("pressed");
		// Fire1 is still held from above, so this step sees no press; releasing and pressing again
		// before the next step makes that step a press frame.
		Fsm held = Enter(new GameObject("Owner"), action, "pressed");
		Step(held);
		Assert.Equal("State", held.ActiveStateName);
		Input.SetButton("Fire1", false);
		Input.SetButton("Fire1", true);
		Step(held);
		Assert.Equal("pressed", held.ActiveStateName);
	}

	[Fact]
	public void GetButtonUpSendsItsEventAndSetsTheBoolOnlyInTheReleaseFrame()
	{
		CrossPlatformGetButtonUp action = new CrossPlatformGetButtonUp();
		action.Reset();
		action.storeResult = new FsmBool();
		action.sendEvent = new FsmEvent("released");
		// The button is held before entry, so neither the entry frame nor the first step is a
		// release.
		Input.SetButton("Fire1", true);
		Fsm fsm = Enter(new GameObject("Owner"), action, "released");
		Step(fsm);
		Assert.False(action.storeResult.Value);
		Input.SetButton("Fire1", false);
		Step(fsm);
		Assert.True(action.storeResult.Value);
		Assert.Equal("released", fsm.ActiveStateName);

		// Re-entered after the release frame has passed with the button still up, so no release is
		// reported.
		Fsm after = Enter(new GameObject("Owner"), action, "released");
		Step(after);
		Assert.False(action.storeResult.Value);
		Assert.Equal("State", after.ActiveStateName);
	}
}
