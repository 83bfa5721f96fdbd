/*
 * Moves a platformer character each frame using only CrossPlatformInputManager axes and buttons.
 * It eases horizontal speed, applies gravity and jump impulses, and passes the frame's
 * displacement to an ActionController2D. Facing follows the sign of a separate HorizontalFire
 * axis. A jump can come from the Jump button or, when joystickJump is on, from pushing the
 * Vertical axis past joystickJumpRange. The velocity, velocityXSmoothing and firstJump fields
 * carry motion between frames. OnEnter caches the sprite object that Flip and the facing check
 * use.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace HutongGames.PlayMaker.Actions
{	
	[ActionCategory("2D Run'N Gun")]
	[Tooltip("Moves a Game Object with the Action Controller 2D Component. Usually your Player object. Requires two CrossPlatform Axis. (Horizontal and Vertical) This action will flip your character direction based on the CrossPlatform Horizontal axis value.")]
	public class PlayerControlMobile : FsmStateAction
	{
		[CheckForComponent(typeof(ActionController2D))]
		[Tooltip("The GameObject to move.")]
		public FsmOwnerDefault gameObject;
		[Tooltip("Usually a child of this game object, contains sprites for the character.")]
		public FsmGameObject playerSprites;
		[Tooltip("Multiply the movement vector by a speed factor.")]
		public FsmFloat moveSpeed;
		[Tooltip("Multiply the movement vector by a speed factor.")]
		public FsmFloat gravity;
		[Tooltip("Multiply the movement vector by a speed factor.")]
		public FsmFloat jumpHeight;
		[Tooltip("Extra jump height for double jump")]
		public FsmFloat extraHeight;
		/// <summary>
		/// This is compared against the raw Vertical axis. With the default of 0.9, only readings
		/// strictly above 0.9 jump.
		/// </summary>
		[Tooltip("Threshold for when the joystick jump occurs")]
		public FsmFloat joystickJumpRange;
		[Tooltip("Enables Double Jumping")]
		public bool doubleJump;
		[Tooltip("Enables jumping when joystick is pressed up")]
		public bool joystickJump;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool isGrounded;

		/// <summary>
		/// These are SmoothDamp smoothing times: speed settles in about 0.1 s on the ground and 0.2
		/// s in the air.
		/// </summary>
		private float accelerationTimeAirborne = .2f;
		private float accelerationTimeGrounded = .1f;
		private bool facingRight;

		private GameObject characterSprites;

		/// <summary>
		/// This is set by either ground jump and cleared on touching the floor or ceiling, or by
		/// the double jump. It allows one extra jump.
		/// </summary>
		private bool firstJump;

		private float virtualjoystickX;

		private Vector2 input;

		private Vector3 velocity;

		private float velocityXSmoothing;

		ActionController2D controller;


		public override void Reset()
		{
			moveSpeed = 6f;
			gravity = -25f;
			jumpHeight = 3f;
			extraHeight = 2f;
			isGrounded = null;
			joystickJumpRange = 0.9f;
		}

		public override void OnEnter()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			controller = go.GetComponent<ActionController2D>();

			characterSprites = playerSprites.Value;

			firstJump = false;
		}

		public override void OnUpdate()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			controller = go.GetComponent<ActionController2D>();

			if (controller.collisions.below) { isGrounded.Value = true; } else { isGrounded.Value = false; }
			// Touching the floor or the ceiling zeroes vertical speed so gravity does not
			// accumulate. It also clears firstJump, so a ceiling hit cancels the pending double
			// jump.
			if (controller.collisions.above || controller.collisions.below)
			{
				velocity.y = 0;
				firstJump = false;
			}

			Vector2 input = new Vector2(CrossPlatformInputManager.GetAxisRaw("Horizontal"), CrossPlatformInputManager.GetAxisRaw("Vertical"));

			float targetVelocityX = input.x * moveSpeed.Value;
			// For example, a stick reading of 0.5 with moveSpeed 6 targets 3 units/s.
			velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing,	(controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

			//check which direction character sprites is facing
			if (characterSprites.transform.localScale.x > 0f) 
			{
				// Facing comes from the sign of the sprite's scale. A scale x of 0 keeps the
				// previous value.
				facingRight = true;
			} 
			else if (characterSprites.transform.localScale.x < 0f) 
			{
				facingRight = false;
			}

			//flip player based on the HorizontalFire axis
			if (CrossPlatformInputManager.GetAxis("HorizontalFire") < 0 && facingRight) 
			{
				// A negative HorizontalFire flips a right-facing sprite, and a positive one flips
				// a left-facing sprite. At exactly 0 nothing flips, so the last facing holds when
				// the aim axis is released.
				Flip();
			} 
			else if (CrossPlatformInputManager.GetAxis("HorizontalFire") > 0 && !facingRight) 
			{
				Flip ();
			}

			//jump by moving joystick up
			if (CrossPlatformInputManager.GetAxisRaw ("Vertical") > joystickJumpRange.Value && joystickJump && controller.collisions.below)
			{
				// Unlike the button, this check is level-based. While the stick stays above the
				// threshold, every grounded frame sets this speed, so the character jumps again on
				// each landing. The stick jump also sets firstJump, so the Jump button can follow
				// it with a double jump.
				velocity.y = Mathf.Sqrt(2 * jumpHeight.Value * -gravity.Value);
				firstJump = true;
			}

			//jump with CrossPlatformInput "Jump" button
			if (CrossPlatformInputManager.GetButtonDown ("Jump") && controller.collisions.below) 
			{
				// The stick jump and the button jump can both fire in the same frame. They set the
				// same speed, so the result is the same as one jump.
				velocity.y = Mathf.Sqrt(2 * jumpHeight.Value * -gravity.Value);
				firstJump = true;
			}

			//doublejump code
			if (CrossPlatformInputManager.GetButtonDown ("Jump") && firstJump && doubleJump && !controller.collisions.below) 
			{
				// This only fires on a frame after the ground jump, because collisions.below is
				// still true in the launch frame. An extraHeight of 2 with gravity -25 gives 10
				// units/s, which replaces the current vertical speed.
				velocity.y = Mathf.Sqrt(2 * extraHeight.Value * -gravity.Value);
				firstJump = false;
			}

			// Gravity is added after the jump impulses, so it also applies in the launch frame.
			velocity.y += gravity.Value * Time.deltaTime;
			// Velocity is scaled to this frame's displacement before being handed to the
			// controller along with the input vector.
			controller.Move(velocity * Time.deltaTime, input, false);
		}

		void Flip()
		{
			// Multiply the player's x local scale by -1.
			Vector3 theScale = characterSprites.transform.localScale;
			theScale.x *= -1;
			characterSprites.transform.localScale = theScale;

		}

	}
}
