/*
 * Melee slash: on launch it hits every character in a 5-unit sphere not tagged like the firer,
 * plays a sound and destroys itself immediately.
 */
using UnityEngine;

public class KatanaReamer : KnifeReamer {
	
	public override void BulletFly (Vector3 mPosTarget)
	{
		SetRange(5);
		
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, searchingRange);
		bool isKillEnemy = false;
		for (int i = 0; i < hitColliders.Length; ++i)
		{
			CharacterEntity character = hitColliders[i].gameObject.GetComponent <CharacterEntity>();
			
			if(!WeaponFire.Equals(hitColliders[i].gameObject.tag) && character != null)
			{
				// Set when any target still had health before the hit; the flag selects the katana
				// sound.
				if(character.CurrentHp > 0)
				{// check status player after killied enemy
					isKillEnemy = true;
				}
				GetHit(character,true);
			}
		}
		AudioManager.Instance.PlayKatanaSound(isKillEnemy);
		
		Destroy(gameObject);
	}
	
}
