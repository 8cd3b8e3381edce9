/*
 * Melee stab: on launch it hits every collider in a sphere, 2.5 units by default, not tagged like
 * the firer, then destroys itself.
 */
using UnityEngine;

public class KnifeReamer : BulletBase {

	protected float searchingRange = 2.5f;

	public void SetRange(float range)
	{
		searchingRange = range;
	}
	public override void BulletFly (Vector3 mPosTarget)
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, searchingRange);
		for (int i = 0; i < hitColliders.Length; ++i)
		{
			CharacterEntity character = hitColliders[i].gameObject.GetComponent <CharacterEntity>();

			// Colliders without CharacterEntity pass null, which GetHit ignores.
			if(!WeaponFire.Equals(hitColliders[i].gameObject.tag))
			{
				GetHit(character,true);
			}
		}

		Destroy(gameObject);
	}
}
