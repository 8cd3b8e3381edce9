/*
 * Shuriken that flies straight toward its target. When RemoveBullet gets a target, the shuriken
 * sticks into it: physics, collider and spin are turned off, and it is parented to the target. A
 * null target, or disabling it, destroys the shuriken.
 */
using UnityEngine;

public class ShurikenBullet : PistolBullet
{
	public ShurikenBullet ()
	{
	}
	
	public override void BulletFly(Vector3 mPosTarget)
	{
		Vector2 direction = mPosTarget - transform.localPosition;
		direction = direction.normalized ;
		// Speed 10 and RangeMove 40 give 10 + 2 = 12.
		MyRigidbody.velocity = direction * (Speed + RangeMove / 20f);
	}
		
	public override void RemoveBullet(Transform target)
	{
		if(target != null)
		{
			MyRigidbody.useGravity = false;
			MyRigidbody.isKinematic = true;
			MyRigidbody.drag = 1000;
			MyRigidbody.freezeRotation = true;
			MyRigidbody.rotation = transform.rotation;
			GetComponent<BoxCollider>().enabled = false;
			GetComponentInChildren<TweenRotation>().enabled = false;
			transform.parent = target;
			if(target.tag.Equals("Untagged"))
			{
				Invoke("RemoveObject",3f);
			}
		}
		else
		{
			RemoveObject();
		}
	}

	public void RemoveObject()
	{
		Destroy(gameObject);
	}

	void OnDisable()
	{
		RemoveObject();
	}
}
