/*
 * Walks a GameObject horizontally through its ActionController2D each frame, using DirectionX as
 * the input sign and moveSpeed as the target speed. Horizontal velocity eases toward the target
 * with SmoothDamp. Vertical velocity accumulates gravity and is zeroed after ground or ceiling
 * contact. The resulting per-frame displacement is handed to controller.Move. velocity and
 * velocityXSmoothing persist between frames, so the easing carries across updates.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("2D Run'N Gun")]
    [Tooltip("Moves a game objecct with an Action Conroller 2D component. Game object will move horizontally based on the value of DirectionX. If dontCheckEdge is true, the AI will run off edges, else it will flip around when it comes to the end of a platform.")]
    public class EnemyAIPatrol : FsmStateAction
    {
        [CheckForComponent(typeof(ActionController2D))]
        [Tooltip("The GameObject to move.")]
        public FsmOwnerDefault gameObject;
        

        [Tooltip("Likely either a 1 for going to the right, and -1 for going to the left")]
        public FsmFloat DirectionX;

        [Tooltip("Multiply the movement vector by a speed factor.")]
        public FsmFloat moveSpeed;


        [Tooltip("How fast the game object falls")]
        public FsmFloat gravity;

        [Tooltip("Keep tolerance at 0 to .03. Tolerance is the float varible between current and previous position")]
        public FsmFloat tolerance;

        

        public FsmEvent switchDirectionEvent;

        float currentPosition;
        float previousPosition;

        // cached transform
        private Transform _trans;
        private int repeat;

        Vector3 velocity;
        float velocityXSmoothing;

        ActionController2D controller;

        /// <summary>
        /// These are SmoothDamp smoothing times in seconds: changing speed takes longer in the air
        /// (0.2) than on the ground (0.1).
        /// </summary>
        float accelerationTimeAirborne = .2f;
        float accelerationTimeGrounded = .1f;

        

        public override void Reset()
        {
            // With these defaults, a DirectionX of 1 targets +6 units per second on x.
            DirectionX = 1f;
            moveSpeed = 6f;
            gravity = -25f;
            tolerance = .03f;
            

        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            controller = go.GetComponent<ActionController2D>();


            if (go != null)
            {
                _trans = go.transform;
            }
        }

        public override void OnUpdate()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            controller = go.GetComponent<ActionController2D>();
            currentPosition = go.transform.position.x;

            

            // DirectionX scales the target speed, so -1 gives -6 at the default moveSpeed; the
            // same vector is passed to Move as input.
            Vector2 input = new Vector2(DirectionX.Value, 0);

            float targetVelocityX = input.x * moveSpeed.Value;
            velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

            

            // Ground or ceiling contact in the last Move stops the fall, so velocity.y does not
            // pile up.
            if (controller.collisions.above || controller.collisions.below)
            {
                velocity.y = 0;
            }

            // Gravity adds to velocity.y. At -25 and 60 fps that is about -0.42 per frame.
            velocity.y += gravity.Value * Time.deltaTime;
            // Velocity is in units per second, so it is scaled by Time.deltaTime into this frame's
            // displacement.
            controller.Move(velocity * Time.deltaTime, input, false);
            
            
            previousPosition = currentPosition;

            

        }


       
        /// <summary>
        /// Sends switchDirectionEvent to the owning FSM so its states can react to a turn.
        /// </summary>
        void flipDirection()
        {
            Fsm.Event(switchDirectionEvent);

        }


       


       
    }
}
