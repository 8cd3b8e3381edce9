/*
 * Fires in a straight line toward the target at Speed plus a tenth of RangeMove, and turns the
 * bullet about z to face its velocity.
 */
using UnityEngine;

public class LaserBullet : BulletBase
{
	public override void BulletFly (Vector3 mPosTarget)
	{
		Vector2 vDirection = mPosTarget - transform.localPosition;
		vDirection = vDirection.normalized;
		
		MyRigidbody.velocity = vDirection * (Speed + RangeMove / 10);
		
		Vector3 dir = MyRigidbody.velocity;
		float zRotation = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis( zRotation, Vector3.forward);
	}
}
