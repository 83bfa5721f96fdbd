using UnityEngine;

// Moves its object by the displacement it is given, but no further than the solid boxes on
// collisionMask. Rays are cast from the leading edges of its own BoxCollider2D, inset by skinWidth:
// x first, so that a wall stops it, then y, from where x has moved to.
public class ActionController2D : MonoBehaviour
{
	public struct CollisionInfo
	{
		public bool above;
		public bool below;
	}

	private void Start()
	{
		this.boxCollider = base.GetComponent<BoxCollider2D>();
	}

	public void Move(Vector3 moveAmount, Vector2 input, bool standingOnPlatform)
	{
		// The flags describe this move only.
		this.collisions = new CollisionInfo();
		Vector2 center = (Vector2)base.transform.position + this.boxCollider.offset;
		float innerX = this.boxCollider.size.x * 0.5f - skinWidth;
		float innerY = this.boxCollider.size.y * 0.5f - skinWidth;
		if (moveAmount.x != 0f)
		{
			float side = Mathf.Sign(moveAmount.x);
			this.CastRays(ref moveAmount.x, new Vector2(side, 0f), new Vector2(center.x + side * innerX, center.y - innerY), new Vector2(0f, 2f * innerY));
		}
		if (moveAmount.y != 0f)
		{
			float side = Mathf.Sign(moveAmount.y);
			bool hit = this.CastRays(ref moveAmount.y, new Vector2(0f, side), new Vector2(center.x - innerX + moveAmount.x, center.y + side * innerY), new Vector2(2f * innerX, 0f));
			this.collisions.below = hit && side < 0f;
			this.collisions.above = hit && side > 0f;
		}
		if (standingOnPlatform)
		{
			this.collisions.below = true;
		}
		base.transform.position += moveAmount;
	}

	// Casts rayCount rays along direction from points spread over edge, starting at firstOrigin, and
	// shortens amount to end skinWidth short of the nearest hit. Returns whether any ray hit.
	private bool CastRays(ref float amount, Vector2 direction, Vector2 firstOrigin, Vector2 edge)
	{
		float side = Mathf.Sign(amount);
		float rayLength = Mathf.Abs(amount) + skinWidth;
		bool hit = false;
		for (int i = 0; i < rayCount; i++)
		{
			Vector2 rayOrigin = firstOrigin + edge * ((float)i / (rayCount - 1));
			RaycastHit2D rayHit = Physics2D.Raycast(rayOrigin, direction, rayLength, this.collisionMask);
			if (rayHit.collider != null)
			{
				amount = (rayHit.distance - skinWidth) * side;
				rayLength = rayHit.distance;
				hit = true;
			}
		}
		return hit;
	}

	public LayerMask collisionMask;

	public CollisionInfo collisions;

	private BoxCollider2D boxCollider;

	private const float skinWidth = 0.015f;

	private const int rayCount = 4;
}
