/*
 * Checks ActionController2D collisions, the two patrol actions and the player-control actions on a
 * 20-unit floor whose top is at y 0, built by the constructor for every test. Movers are one-unit
 * boxes masked to the ground layer, so one resting on the floor has its centre at y 0.5. Actions
 * run through Enter and Step at 1/60 s per frame, and tests assert on positions, grounded flags
 * and the active state.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class MovementTests : HostTest
{
	public MovementTests()
	{
		// A floor from x -10 to 10, its top at y 0.
		Box("Floor", 0f, -0.5f, 20f, 1f);
	}

	/// <summary>
	/// Calls the controller directly with a zero second vector and false, and returns the resulting
	/// x so callers can assert where a horizontal move stopped.
	/// </summary>
	private static float Move(GameObject mover, float x, float y)
	{
		mover.GetComponent<ActionController2D>().Move(new Vector3(x, y, 0f), Vector2.zero, false);
		return mover.transform.position.x;
	}

	[Fact]
	public void ControllerStopsOnTheGroundAtAWallAndUnderACeiling()
	{
		GameObject mover = Mover(0f, 2f);
		// Enter is not used here, so Start has to be sent before the first Move.
		mover.SendMessage("Start");
		ActionController2D controller = mover.GetComponent<ActionController2D>();
		// A 3-unit fall from y 2 would end at −1; the box stops when its bottom meets the floor
		// top at 0, leaving its centre at 0.5.
		Move(mover, 0f, -3f);
		Assert.Equal(0.5f, mover.transform.position.y, 4);
		Assert.True(controller.collisions.below);

		// A box on a layer outside the mask does not block.
		Box("Wall", 3f, 1f, 1f, 2f);
		Box("Decoration", 1.5f, 0.5f, 1f, 1f, 3);
		// The wall spans x 2.5 to 3.5, so the mover's right edge stops at 2.5 and its centre at 2.
		// The layer-3 decoration lies in the path but is outside the mask.
		Assert.Equal(2f, Move(mover, 4f, 0f), 4);
		Assert.False(controller.collisions.below);

		// The ceiling's bottom is at y 2, so moving up from 0.5 stops with the top at 2 and the
		// centre at 1.5, while x goes from 2 to 1.
		Box("Ceiling", 0f, 2.5f, 20f, 1f);
		Move(mover, -1f, 3f);
		Assert.Equal(1f, mover.transform.position.x, 4);
		Assert.Equal(1.5f, mover.transform.position.y, 4);
		Assert.True(controller.collisions.above);
		Move(mover, 0f, -0.5f);
		Assert.False(controller.collisions.above);
		// Passing true reports below even for this small upward move.
		controller.Move(new Vector3(0f, 0.1f, 0f), Vector2.zero, true);
		Assert.True(controller.collisions.below);
	}

	[Fact]
	public void EnemyAIPatrolWalksAlongDirectionXUnderGravity()
	{
		// Starts at y 2, so the enemy first falls onto the floor.
		GameObject enemy = Mover(0f, 2f);
		EnemyAIPatrol action = new EnemyAIPatrol();
		action.Reset();
		action.DirectionX = -1f;
		Fsm fsm = Enter(enemy, action);
		Step(fsm, 60);
		// The range allows about 5 units walked left in one second.
		Assert.InRange(enemy.transform.position.x, -6f, -4f);
		Assert.Equal(0.5f, enemy.transform.position.y, 4);
		// A further 68 frames take the enemy past the floor's left end at x −10.
		AssertFallsFromRest(fsm, enemy, 68);
	}

	// Walked off the floor's left end, the enemy falls from rest: gravity did not pile up on the ground.
	private static void AssertFallsFromRest(Fsm fsm, GameObject enemy, int frames)
	{
		// Reaching y −0.5 or higher here only holds if the fall starts with no downward speed
		// built up while on the ground.
		Step(fsm, frames);
		Assert.InRange(enemy.transform.position.x, -12f, -11.5f);
		Assert.InRange(enemy.transform.position.y, -0.5f, 0.25f);
	}

	private static EnemyPatrolAI Patrol(float directionX)
	{
		EnemyPatrolAI action = new EnemyPatrolAI();
		action.Reset();
		action.DirectionX = directionX;
		action.direction = new Vector2(directionX, -1f);
		action.distance = 1f;
		// The ground layer is listed by its number; the cast points diagonally down ahead and
		// reaches 1 unit.
		action.layerMask = new FsmInt[] { GroundLayer };
		action.switchDirectionEvent = new FsmEvent("switch");
		return action;
	}

	[Fact]
	public void EnemyPatrolAIWalksWhileTheGroundAheadHolds()
	{
		GameObject enemy = Mover(-3f, 0.5f);
		// From x −3, one second of walking right stays on the floor, so the cast keeps hitting and
		// no switch is sent.
		Fsm fsm = Enter(enemy, Patrol(1f), "switch");
		Step(fsm, 60);
		Assert.InRange(enemy.transform.position.x, 1f, 3f);
		Assert.Equal("State", fsm.ActiveStateName);
	}

	[Fact]
	public void EnemyPatrolAIWithoutTheEdgeCheckFallsFromRest()
	{
		GameObject enemy = Mover(-3f, 0.5f);
		EnemyPatrolAI action = Patrol(-1f);
		action.dontCheckEdge = true;
		// With the edge check off, 93 frames take the enemy left off the floor.
		AssertFallsFromRest(Enter(enemy, action, "switch"), enemy, 93);
	}

	[Fact]
	public void EnemyPatrolAITurnsAtALedgeOnlyWhenGrounded()
	{
		// Starts in the air near the right end. During the first frames it is falling, and no
		// ground hit must not turn it there.
		GameObject enemy = Mover(8f, 3f);
		Fsm fsm = Enter(enemy, Patrol(1f), "switch");
		Step(fsm, 5);
		Assert.Equal("State", fsm.ActiveStateName);
		Step(fsm, 60);
		Assert.Equal("switch", fsm.ActiveStateName);
		// It turns while still on the floor, within half a unit of the edge at 10.
		Assert.InRange(enemy.transform.position.x, 9.5f, 10f);
		Assert.Equal(0.5f, enemy.transform.position.y, 4);
	}

	[Fact]
	public void EnemyPatrolAITurnsWhenStalledAtAWall()
	{
		// The wall spans x 1.5 to 2.5, so the mover stalls with its centre at 1 after about 3
		// units of walking.
		Box("Wall", 2f, 1f, 1f, 2f);
		GameObject enemy = Mover(-2f, 0.5f);
		EnemyPatrolAI action = Patrol(1f);
		action.dontCheckEdge = true;
		Fsm fsm = Enter(enemy, action, "switch");
		Step(fsm, 30);
		Assert.Equal("State", fsm.ActiveStateName);
		Step(fsm, 30);
		Assert.Equal("switch", fsm.ActiveStateName);
		Assert.Equal(1f, enemy.transform.position.x, 3);
	}

	[Fact]
	public void EnemyPatrolAICastsEveryRepeatIntervalFramesAndStoresTheHitDistance()
	{
		GameObject enemy = Mover(-3f, 0.5f);
		EnemyPatrolAI action = Patrol(1f);
		// The cast goes straight down 2 units. With the centre 0.5 above the floor top, the stored
		// hit distance is 0.5.
		action.direction = new Vector2(0f, -1f);
		action.distance = 2f;
		action.repeatInterval = 3;
		action.storeDidHit = new FsmBool();
		action.storeHitDistance = new FsmFloat();
		Fsm fsm = Enter(enemy, action, "switch");
		// The entry frame casts. The flag is cleared by hand and stays false for two steps, then
		// the third step casts again.
		Assert.True(action.storeDidHit.Value);
		Assert.Equal(0.5f, action.storeHitDistance.Value, 4);
		action.storeDidHit.Value = false;
		Step(fsm, 2);
		Assert.False(action.storeDidHit.Value);
		Step(fsm);
		Assert.True(action.storeDidHit.Value);
	}

	// The player stands on the floor with a sprite child; the main camera is on the origin.
	private static GameObject Player(out GameObject sprites)
	{
		// With the camera on the origin, the mouse at (100, 300) lies left of the player, so the
		// sprites face left (scale −1) while running right.
		MainCamera();
		GameObject player = Mover(0f, 0.5f);
		sprites = new GameObject("Sprites");
		sprites.transform.parent = player.transform;
		return player;
	}

	private static float Rise(Fsm fsm, GameObject player)
	{
		float y = player.transform.position.y;
		Step(fsm);
		return player.transform.position.y - y;
	}

	[Fact]
	public void PlayerControlRunsJumpsAndFacesTheMouse()
	{
		GameObject sprites;
		GameObject player = Player(out sprites);
		PlayerControl action = new PlayerControl();
		action.Reset();
		action.playerSprites = sprites;
		action.isGrounded = new FsmBool();
		Input.mousePosition = new Vector3(100f, 300f, 0f);
		Input.SetAxis("Horizontal", 1f);
		Fsm fsm = Enter(player, action);
		Step(fsm, 30);
		Assert.InRange(player.transform.position.x, 2f, 3f);
		Assert.True(action.isGrounded.Value);
		Assert.Equal(-1f, sprites.transform.localScale.x);
		Input.SetButton("Jump", true);
		Step(fsm, 20);
		Assert.InRange(player.transform.position.y, 2.5f, 3.5f);
		Assert.False(action.isGrounded.Value);
	}

	// The ground jump rises sqrt(2 * 3 * 25) less one frame of gravity; a press in the air sets
	// sqrt(2 * 2 * 25) = 10 only while doubleJump allows it.
	[Theory]
	[InlineData(true, (10f - 25f / 60f) / 60f)]
	[InlineData(false, (12.2474487f - 21f * 25f / 60f) / 60f)]
	public void PlayerControlDoubleJumpsOnlyInTheAirAndWhileAllowed(bool doubleJump, float secondRise)
	{
		GameObject sprites;
		GameObject player = Player(out sprites);
		PlayerControl action = new PlayerControl();
		action.Reset();
		action.playerSprites = sprites;
		action.doubleJump = doubleJump;
		Fsm fsm = Enter(player, action);
		Step(fsm, 5);
		Input.SetButton("Jump", true);
		// First rise: (12.247 − 0.417) / 60 ≈ 0.197.
		Assert.Equal((12.2474487f - 25f / 60f) / 60f, Rise(fsm, player), 4);
		Input.SetButton("Jump", false);
		Step(fsm, 19);
		Input.SetButton("Jump", true);
		// Allowed: the speed resets to 10, less one frame of gravity. Not allowed: the press lands
		// 21 frames after the jump, giving 12.247 − 8.75 ≈ 3.50, then /60 ≈ 0.058.
		Assert.Equal(secondRise, Rise(fsm, player), 4);
	}

	[Fact]
	public void PlayerControlMobileRunsJumpsByStickAndFacesHorizontalFire()
	{
		GameObject sprites;
		GameObject player = Player(out sprites);
		PlayerControlMobile action = new PlayerControlMobile();
		action.Reset();
		action.playerSprites = sprites;
		action.joystickJump = true;
		Input.SetAxis("Horizontal", 1f);
		// HorizontalFire sets the facing, not the run direction.
		Input.SetAxis("HorizontalFire", -1f);
		Fsm fsm = Enter(player, action);
		Step(fsm, 30);
		Assert.InRange(player.transform.position.x, 2f, 3f);
		Assert.Equal(-1f, sprites.transform.localScale.x);
		// With joystickJump on, pushing Vertical up jumps.
		Input.SetAxis("Vertical", 1f);
		Step(fsm, 20);
		Assert.InRange(player.transform.position.y, 2.5f, 3.5f);
	}

	[Fact]
	public void PlayerControlSimpleRunsJumpsAndFacesItsInput()
	{
		GameObject sprites;
		GameObject player = Player(out sprites);
		PlayerControlSimple action = new PlayerControlSimple();
		action.Reset();
		action.playerSprites = sprites;
		Input.SetAxis("Horizontal", -1f);
		Fsm fsm = Enter(player, action);
		Step(fsm, 30);
		Assert.InRange(player.transform.position.x, -3f, -2f);
		Assert.Equal(-1f, sprites.transform.localScale.x);
		Input.SetButton("Jump", true);
		Step(fsm, 20);
		Assert.InRange(player.transform.position.y, 2.5f, 3.5f);
		// doubleJump is off: a second press in the air keeps the ground jump's speed.
		Input.SetButton("Jump", false);
		Step(fsm);
		Input.SetButton("Jump", true);
		// After 20 frames held and one released, the press lands 22 frames after the jump: 12.247
		// − 9.17 ≈ 3.08, then /60 ≈ 0.051.
		Assert.Equal((12.2474487f - 22f * 25f / 60f) / 60f, Rise(fsm, player), 4);
	}
}
