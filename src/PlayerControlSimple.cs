/*
 * Moves a platformer character each frame from keyboard axes and the Jump button. It eases
 * horizontal speed, applies gravity and jump impulses, and passes the frame's displacement to an
 * ActionController2D. The sprite child is flipped to face whichever way the horizontal input
 * points. The velocity, velocityXSmoothing and firstJump fields persist across frames and hold the
 * motion state. OnEnter caches the sprite object that the facing logic uses.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace HutongGames.PlayMaker.Actions
{	
	[ActionCategory("2D Run'N Gun")]
	[Tooltip("Moves a Game Object with the Action Controller 2D Component. Usually your Player object. This action will flip your character direction based on input.")]
	public class PlayerControlSimple : FsmStateAction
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
		[Tooltip("Enables Double Jumping")]
		public bool doubleJump;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool isGrounded;

		/// <summary>
		/// These are SmoothDamp smoothing times: horizontal speed settles in about 0.1 s on the
		/// ground and 0.2 s in the air.
		/// </summary>
		private float accelerationTimeAirborne = .2f;
		private float accelerationTimeGrounded = .1f;
		private bool facingRight;

		private GameObject characterSprites;

	    /// <summary>
	    /// This is true only between a ground jump and the next floor or ceiling contact, or the
	    /// double jump. It permits one extra jump.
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
            // Touching the floor or the ceiling zeroes vertical speed so gravity does not build
            // up. It also clears firstJump, so a ceiling hit ends the chance to double jump.
            if (controller.collisions.above || controller.collisions.below)
	        {
	            velocity.y = 0;
	            firstJump = false;
	        }

	        Vector2 input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

            float targetVelocityX = input.x * moveSpeed.Value;
	        // For example, input.x=-1 with moveSpeed 6 targets -6 units/s, and releasing the key
	        // eases speed back toward 0.
	        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing,	(controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

            //check which direction character sprites is facing
	        if (characterSprites.transform.localScale.x > 0f) 
			{
				// The facing is taken from the sign of the sprite's scale each frame. A scale x of
				// 0 leaves it unchanged.
				facingRight = true;
			} 
			else if (characterSprites.transform.localScale.x < 0f) 
			{
				facingRight = false;
			}

            //flip player based on horizontal input
	        if (input.x < 0 && facingRight) 
			{
				// The sprite flips only when input points against the current facing. With no
				// horizontal input it keeps its last direction.
				Flip();
			} 
			else if (input.x > 0 && !facingRight) 
			{
				Flip ();
			}

            //jump code
            if (Input.GetButtonDown("Jump") && controller.collisions.below) 
	        {
	            // This is the launch speed needed to reach jumpHeight under constant gravity,
	            // sqrt(2·h·|g|). With 3 and -25 that is about 12.2 units/s. Gravity must be
	            // negative for the Sqrt argument to be positive.
	            velocity.y = Mathf.Sqrt(2 * jumpHeight.Value * -gravity.Value);
	            firstJump = true;
	        }

            //doublejump code
            if (Input.GetButtonDown ("Jump") && firstJump && doubleJump && !controller.collisions.below) 
			{
				// The double jump cannot share a frame with the ground jump, because
				// collisions.below is still true then. An extraHeight of 2 gives 10 units/s, which
				// overwrites the current vertical speed.
				velocity.y = Mathf.Sqrt(2 * extraHeight.Value * -gravity.Value);
				Debug.Log("jumped");
				firstJump = false;
			}

	        // Gravity is applied after the jump impulses, so the launch frame already loses 25·dt
	        // with the default gravity.
	        velocity.y += gravity.Value * Time.deltaTime;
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
