/*
 * Patrols a GameObject left or right through its ActionController2D and fires switchDirectionEvent
 * when it meets a wall or a platform edge. OnUpdate eases horizontal velocity toward DirectionX
 * times moveSpeed, applies gravity and calls controller.Move. It then compares the actual x
 * movement with the expected one to spot a blocked step. Unless dontCheckEdge is set, DoRaycast
 * casts a 2D ray on a countdown driven by repeatInterval, and a miss while the controller reports
 * ground below counts as an edge. OnEnter runs the first cast before any update.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("2D Run'N Gun")]
    [Tooltip("Moves a game objecct with an Action Conroller 2D component. Game object will move horizontally based on the value of DirectionX. If dontCheckEdge is true, the AI will run off edges, else it will flip around when it comes to the end of a platform.")]
    public class EnemyPatrolAI : FsmStateAction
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


        [Tooltip("By checking this, the enemy will ignore the ground raycast and fall off edges")]
        public FsmBool dontCheckEdge;

        [Tooltip("Keep tolerance at 0 to .03. Tolerance is the float varible between current and intended position")]
        public FsmFloat tolerance;

        [Tooltip("Start ray at game object position. \nOr use From Position parameter.")]
        FsmOwnerDefault fromGameObject;

        /// <summary>
        /// This field is private and zeroed in Reset, so the ray origin is the object's x and y
        /// plus (0, 0).
        /// </summary>
        [Tooltip("Start ray at a vector2 world position. \nOr use Game Object parameter.")]
        Vector2 fromPosition;

        [ActionSection("Raycast To Ground")]
        [Tooltip("A vector2 direction vector")]
        public FsmVector2 direction;

        [Tooltip("Cast the ray in world or local space. Note if no Game Object is specified, the direction is in world space.")]
    
        public Space space;
        [Tooltip("The length of the ray. Set to -1 for infinity.")]
        public FsmFloat distance;

        [Tooltip("Only include objects with a Z coordinate (depth) greater than this value. leave to none for no effect")]
        public FsmInt minDepth;

         [Tooltip("Only include objects with a Z coordinate (depth) less than this value. leave to none")]
        public FsmInt maxDepth;

        [ActionSection("Switch Direction Event")]
        [Tooltip("Event to send if the ray hits an object.")]
        [UIHint(UIHint.Variable)]
        public FsmEvent switchDirectionEvent;

        [Tooltip("Set a bool variable to true if hit something, otherwise false.")]
        [UIHint(UIHint.Variable)]
        public FsmBool storeDidHit;

        [Tooltip("Store the game object hit in a variable.")]
        [UIHint(UIHint.Variable)]
        public FsmGameObject storeHitObject;

        [UIHint(UIHint.Variable)]
        [Tooltip("Get the 2d position of the ray hit point and store it in a variable.")]
        public FsmVector2 storeHitPoint;

        [UIHint(UIHint.Variable)]
        [Tooltip("Get the 2d normal at the hit point and store it in a variable.")]
        public FsmVector2 storeHitNormal;

        [UIHint(UIHint.Variable)]
        [Tooltip("Get the distance along the ray to the hit point and store it in a variable.")]
        public FsmFloat storeHitDistance;

        [ActionSection("Filter")]
        
        [Tooltip("Set how often to cast a ray. 0 = once, don't repeat; 1 = everyFrame; 2 = every other frame... \nSince raycasts can get expensive use the highest repeat interval you can get away with.")]
        public FsmInt repeatInterval;

        [UIHint(UIHint.Layer)]
        [Tooltip("Pick only from these layers.")]
        public FsmInt[] layerMask;

        [Tooltip("Invert the mask, so you pick from all layers except those defined above.")]
        public FsmBool invertMask;

        [ActionSection("Debug")]
        [Tooltip("The color to use for the debug line.")]
        public FsmColor debugColor;

        [Tooltip("Draw a debug line. Note: Check Gizmos in the Game View to see it in game.")]
        public FsmBool debug;

        /// <summary>
        /// The x position is read at the start of OnUpdate, before Move, and serves as the base of
        /// the expected-position check.
        /// </summary>
        float currentPosition;

        // cached transform
        private Transform _trans;
        /// <summary>
        /// Holds the frames left until the next raycast; DoRaycast reloads it from repeatInterval
        /// and OnUpdate counts it down.
        /// </summary>
        private int repeat;

        Vector3 velocity;
        float velocityXSmoothing;

        ActionController2D controller;

        float accelerationTimeAirborne = .2f;
        float accelerationTimeGrounded = .1f;

        

        public override void Reset()
        {
            DirectionX = 1f;
            moveSpeed = 6f;
            gravity = -25f;
            dontCheckEdge = false;
            tolerance = .03f;
            // Direction and both depth limits default to None. With both depths None, DoRaycast
            // uses the Raycast overload without depth filtering.
            direction = new FsmVector2 { UseVariable = true };
            fromPosition = Vector2.zero;
            space = Space.Self;
            minDepth = new FsmInt { UseVariable = true };
            maxDepth = new FsmInt { UseVariable = true };
            distance = 100f;
            switchDirectionEvent = null;
            storeDidHit = null;
            storeHitObject = null;
            storeHitPoint = null;
            storeHitNormal = null;
            storeHitDistance = null;
            repeatInterval = 1;
            layerMask = new FsmInt[0] ;
            invertMask = false;
            debugColor = Color.yellow;
            debug = false;
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            controller = go.GetComponent<ActionController2D>();


            if (go != null)
            {
                _trans = go.transform;
            }

            if (dontCheckEdge.Value == false)
            {
                DoRaycast();
            }
            // With repeatInterval 0 the action finishes straight after the first cast, so no
            // movement update runs.
            if (repeatInterval.Value == 0)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            controller = go.GetComponent<ActionController2D>();
            currentPosition = go.transform.position.x;

            

            // For example, with repeatInterval 2, OnEnter sets repeat to 2. The next update makes
            // it 1 and does not cast; the one after makes it 0 and casts, which reloads it to 2.
            // With dontCheckEdge set, no cast reloads it and the counter keeps falling below zero.
            repeat--;
            if (repeat == 0 && dontCheckEdge.Value == false)
            {
                DoRaycast();
            }


            

            Vector2 input = new Vector2(DirectionX.Value, 0);

            float targetVelocityX = input.x * moveSpeed.Value;
            // SmoothDamp eases toward the target over 0.1 s when grounded and 0.2 s when airborne;
            // velocityXSmoothing carries its internal rate between frames.
            velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

            // Ground or ceiling contact in the last Move stops the fall, so velocity.y does not
            // pile up.
            if (controller.collisions.above || controller.collisions.below)
            {
                velocity.y = 0;
            }

            // Velocity is per second, so Move receives this frame's displacement only after the
            // Time.deltaTime scaling.
            velocity.y += gravity.Value * Time.deltaTime;
            controller.Move(velocity * Time.deltaTime, input, false);
            
            // If the controller cut this frame's step short by more than tolerance, a wall blocks the
            // enemy. A full step at moveSpeed 6 and 60 fps is 0.1, above the 0.03 default.
            if (Mathf.Abs (currentPosition + velocity.x * Time.deltaTime - go.transform.position.x) > tolerance.Value)
            {
                flipDirection();
            }


            

        }

        void DoRaycast()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            controller = go.GetComponent<ActionController2D>();

            repeat = repeatInterval.Value;

            // A distance of 0 skips the cast and its edge check, but repeat was already reloaded
            // above, so the countdown keeps running.
            if (distance.Value == 0)
            {
                return;
            }

            // if a game object is supplied, and no from position, raycast from the game object

            Vector2 originPos = fromPosition;
            // Adds the cached transform's position to the offset. If OnEnter found no object,
            // _trans stays null and the ray starts at fromPosition in world space.
            if (_trans != null)
            {
                originPos.x += _trans.position.x;
                originPos.y += _trans.position.y;
            }
            
            // use the distance from the position
            float dist = Mathf.Infinity;
            // Negative distances, such as the -1 the tooltip mentions, leave dist at
            // Mathf.Infinity.
            if (distance.Value > 0)
            {
                dist = distance.Value;
            }

            // if the direction is in local space, convert to world space
            Vector2 dir = direction.Value.normalized;
            if (_trans != null && space == Space.Self)
            {
                var globalDir = _trans.TransformDirection(new Vector3(direction.Value.x, direction.Value.y, 0));
                dir.x = globalDir.x;
                dir.y = globalDir.y;
            }

            RaycastHit2D hitInfo;
            if (minDepth.IsNone && maxDepth.IsNone)
            {

                // The layer list and invertMask are turned into a single mask for Physics2D.
                hitInfo = Physics2D.Raycast(originPos, dir, dist, ActionHelpers.LayerArrayToLayerMask(layerMask, invertMask.Value));
            }
            else
            {
                // A None limit becomes an open bound, so setting only maxDepth to 5 casts against
                // depths from negative infinity to 5.
                var min = (minDepth.IsNone) ? float.NegativeInfinity : minDepth.Value;
                var max = (maxDepth.IsNone) ? float.PositiveInfinity : maxDepth.Value;
                hitInfo = Physics2D.Raycast(originPos, dir, dist, ActionHelpers.LayerArrayToLayerMask(layerMask, invertMask.Value), min, max);
            }

            bool hit = hitInfo.collider != null;
            // On a miss only storeDidHit is written; the other store variables keep their values
            // from the last hit.
            storeDidHit.Value = hit;
            if (hit)
            {
                storeHitObject.Value = hitInfo.collider.gameObject;
                storeHitPoint.Value = hitInfo.point;
                storeHitNormal.Value = hitInfo.normal;
                storeHitDistance.Value = hitInfo.distance;
            }

            // Nothing under the ray while the controller reports ground below means the platform
            // ends ahead. Misses while airborne, such as mid-fall, do not flip.
            if (hit == false && controller.collisions.below == true)
            {
                flipDirection();
            }

            if (debug.Value)
            {
                // The line is drawn along the full ray length rather than to the hit point, and
                // the 1000 cap keeps an infinite ray drawable.
                float debugDist = Mathf.Min(dist, 1000);  // limit debug ray distance
                
                Vector3 debugOriginPos = new Vector3(originPos.x, originPos.y, 0);
                Vector3 debugDir = new Vector3(dir.x, dir.y, 0);
                var debugHitPoint = debugOriginPos + debugDir * debugDist;

                Debug.DrawLine(debugOriginPos, debugHitPoint, debugColor.Value);
            }
        }


       
        /// <summary>
        /// Both the wall check in OnUpdate and the edge check in DoRaycast route through here to
        /// send switchDirectionEvent.
        /// </summary>
        void flipDirection()
        {
            Fsm.Event(switchDirectionEvent);

        }


       


       
    }
}
