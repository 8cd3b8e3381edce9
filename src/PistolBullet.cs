/*
 * Fires straight toward the target's x-y direction at Speed plus a tenth of RangeMove.
 */
using UnityEngine;

/// <summary>
/// Class PistolBullet
/// </summary>
public class PistolBullet : BulletBase
{
	public override void BulletFly (Vector3 mPosTarget)
	{
		Vector2 vDirection = mPosTarget - transform.localPosition;
		vDirection = vDirection.normalized;
		
		MyRigidbody.velocity = vDirection * (Speed + RangeMove / 10);
	}
}
