/*
 * Eases the camera toward a goal point that trails a target object, with a dead zone on each axis.
 * Start records the goal and the camera's depth offset. FixedUpdate moves a goal axis to the
 * target only once the target has drifted past that axis's wiggle distance, optionally clamps the
 * goal, then smooths the camera toward it.
 */
using UnityEngine;

public class SmartCamera : MonoBehaviour
{
	private void Start()
	{
		if (this.target == null)
		{
			return;
		}
		// The initial goal keeps the camera's own depth, and z follows the target at that distance.
		this.depth = base.transform.position.z - this.target.transform.position.z;
		this.position = new Vector3(this.target.transform.position.x, this.target.transform.position.y, base.transform.position.z);
	}

	private void FixedUpdate()
	{
		if (this.target != null)
		{
			float distanceX = Mathf.Abs(this.target.transform.position.x - base.transform.position.x);
			float distanceY = Mathf.Abs(this.target.transform.position.y - base.transform.position.y);
			// With depth -10 and the target at z 0, a camera at z -10 gives zero distance.
			float distanceZ = Mathf.Abs(this.target.transform.position.z + this.depth - base.transform.position.z);
			// Below wiggleX the goal x stays put. A wiggle of 0 follows the target on every step.
			if (distanceX >= this.wiggleX)
			{
				this.position.x = this.target.transform.position.x;
			}
			if (distanceY >= this.wiggleY)
			{
				this.position.y = this.target.transform.position.y;
			}
			if (distanceZ >= this.wiggleZ)
			{
				this.position.z = this.target.transform.position.z + this.depth;
			}
			if (this.limitCamera)
			{
				this.position.x = Mathf.Clamp(this.position.x, this.minX, this.maxX);
				this.position.y = Mathf.Clamp(this.position.y, this.minY, this.maxY);
				this.position.z = Mathf.Clamp(this.position.z, this.minZ, this.maxZ);
			}
			// The ref velocity carries SmoothDamp's state between steps, and smoothing is roughly
			// the time taken to reach the goal.
			base.transform.position = Vector3.SmoothDamp(base.transform.position, this.position, ref this.velocity, this.smoothing);
		}
	}

	public GameObject target;

	public bool limitCamera;

	public float minX;

	public float maxX;

	public float minY;

	public float maxY;

	public float minZ;

	public float maxZ;

	public float wiggleX;

	public float wiggleY;

	public float wiggleZ;

	public float smoothing = 0.5f;

	private Vector3 position;

	private float depth;

	private Vector3 velocity = Vector3.zero;
}
