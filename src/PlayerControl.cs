/*
 * Moves a platformer character each frame. It reads the keyboard axes, eases horizontal speed
 * toward a target, applies gravity and jump impulses, and passes the frame's displacement to an
 * ActionController2D, whose collision flags are read at the start of each frame. The sprite child
 * is flipped to face the mouse cursor's world x. The velocity, velocityXSmoothing and firstJump
 * fields persist between frames and hold the motion state. OnEnter caches the sprite object that
 * Flip and the facing check use.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{	
	[ActionCategory("2D Run'N Gun")]
	[Tooltip("Moves a Game Object with the Action Controller 2D Component. Usually your Player object. This action will flip your character direction based on the position of the mouse.")]
	public class PlayerControl : FsmStateAction
	{
		[CheckForComponent(typeof(ActionController2D))]
		[Tooltip("The GameObject to move.")]
		public FsmOwnerDefault gameObject;
		[Tooltip("Usually a child of this game object, contains sprites for the character.")]
		public FsmGameObject playerSprites;
		[Tooltip("Multiply the movement vector by a speed factor.")]
		public FsmFloat moveSpeed;
		[Tooltip("Force that pulls the character downward")]
		public FsmFloat gravity;
		[Tooltip("Height of the charater jump.")]
		public FsmFloat jumpHeight;
		[Tooltip("Extra jump height for double jump")]
		public FsmFloat extraHeight;
		[Tooltip("Enables Double Jumping")]
		public bool doubleJump;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool isGrounded;

		/// <summary>
		/// These are SmoothDamp smoothing times: horizontal speed settles toward its target in
		/// about 0.1 s on the ground and 0.2 s in the air.
		/// </summary>
		private float accelerationTimeAirborne = .2f;
		private float accelerationTimeGrounded = .1f;
		private bool facingRight;

		private Vector3 mousePos;

		private GameObject characterSprites;

		/// <summary>
		/// This is set by a ground jump and cleared by touching the floor or ceiling, or by using
		/// the double jump. It is what allows exactly one extra jump.
		/// </summary>
		private bool firstJump;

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
			// Touching the floor or the ceiling zeroes vertical speed so gravity does not build up
			// against the surface. It also clears firstJump, so hitting the ceiling after a jump
			// removes the double jump.
			if (controller.collisions.above || controller.collisions.below)
			{
				velocity.y = 0;
				firstJump = false;
			}

			// Only the x component of this point is used, to decide which side the cursor is on.
			mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition); //Get mouse position in world spac

			Vector2 input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

			float targetVelocityX = input.x * moveSpeed.Value;
			// For example, input.x=1 with moveSpeed 6 targets 6 units/s, and input.x=0 eases speed
			// back toward 0.
			velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

			//check which direction character sprites is facing
			if (characterSprites.transform.localScale.x > 0f) 
			{
				// Facing is re-read from the sign of the sprite's scale each frame. A scale x of
				// exactly 0 keeps the previous value.
				facingRight = true;
			} 
			else if (characterSprites.transform.localScale.x < 0f) 
			{
				facingRight = false;
			}

			//flip player based on mouse position
			if (mousePos.x < go.transform.position.x && facingRight) 
			{
				// The sprite flips when the cursor is on the opposite side from the facing. If the
				// cursor's x equals the object's x, nothing flips.
				Flip();
			} 
			else if (mousePos.x > go.transform.position.x && !facingRight) 
			{
				Flip ();
			}

			//jump code
			if (Input.GetButtonDown("Jump") && controller.collisions.below) 
			{
				// This sets the launch speed for a given apex height under constant gravity,
				// sqrt(2·h·|g|). The defaults of 3 and -25 give sqrt(150), about 12.2 units/s.
				// Gravity is expected to be negative; otherwise Sqrt receives a negative argument.
				velocity.y = Mathf.Sqrt(2 * jumpHeight.Value * -gravity.Value);
				firstJump = true;
			}

			//doublejump code
			if (Input.GetButtonDown ("Jump") && firstJump && doubleJump && !controller.collisions.below) 
			{
				// The double jump needs a new press while airborne. In the ground-jump frame
				// collisions.below is still true, so both jumps cannot fire in the same frame. An
				// extraHeight of 2 gives sqrt(100) = 10 units/s, which replaces the current
				// vertical speed rather than adding to it.
				velocity.y = Mathf.Sqrt(2 * extraHeight.Value * -gravity.Value);
				Debug.Log("jumped");
				firstJump = false;
			}

			// Gravity is applied after any jump impulse, so the launch frame already loses g·dt.
			// For example, 25 × 0.016 = 0.4 units/s.
			velocity.y += gravity.Value * Time.deltaTime;
			// Velocity is turned into this frame's displacement. The raw input vector is passed
			// along with it.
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
