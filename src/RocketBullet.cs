/*
 * Rocket projectile: BulletFly launches it on a ballistic velocity and caches the big explosion
 * prefab, and Update turns it along its velocity. Any collision spawns the explosion, hits every
 * character in a sphere around the impact and destroys the rocket.
 */
using UnityEngine;

public class RocketBullet : BulletBase
{
	private GameObject mExplode;
	
	public RocketBullet()
	{
	}

	public override void BulletFly(Vector3 mPosTarget)
	{
		gameObject.rigidbody.velocity = Util.BallisticVel(mPosTarget, transform.position)+ new Vector3(0.1f,0,0);
		mExplode = MyPrefabManager.GetCommonPrefabPath("ExplosionBig") as GameObject;
	}

	private void OnCollisionEnter(Collision collision)
	{
		float mScale = 0.65f;
		// This value is used as the OverlapSphere radius: 13 for player-fired rockets and 5
		// otherwise, with the explosion scaled to 1 or 0.65 respectively.
		float Damage = 5f;
		if(WeaponFire.Equals("Player")){
			mScale = 1f;
			Damage = 13f;
			PlayExplodeSound(WeaponType.ROCKET);
		}else{
			PlayExplodeSound(WeaponType.TANK_ROCKET);
		}
		GameObject mExplodeClone =  Instantiate(mExplode) as GameObject;
		mExplodeClone.transform.parent = CharacterManager.Instance.transform;
		mExplodeClone.transform.position = new Vector3(transform.position.x,transform.position.y,-0.1f);
		mExplodeClone.transform.localScale = new Vector3( mScale,mScale,1);
		mExplodeClone.SetActive(true);
		Collider[] colliders = Physics.OverlapSphere(transform.position, Damage);
		for (int i = 0; i < colliders.Length; i++) {
			CharacterEntity character = colliders[i].gameObject.GetComponent<CharacterEntity>();
			GetHit(character,true);
		}
		
		Destroy(gameObject);
	}
	void Update()
	{
		if(MyRigidbody.useGravity)
		{
			Vector3 vel = MyRigidbody.velocity;
			// A velocity of (3, 3) gives 45 degrees, pointing the rocket up and to the right.
			float angle = Mathf.Atan2( vel.y, vel.x)*Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
	}
	
	// Radius Explode
	void OnDrawGizmos()
	{
		Gizmos.color = new Color( 1,1,1 , 0.5F);
		Gizmos.DrawSphere( transform.position , 13f );
	}
}
