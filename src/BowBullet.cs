using UnityEngine;

public class BowBullet : BulletBase
{
	/// <summary>
	/// The character which is hit
	/// </summary>
	private CharacterEntity hitCharacter;
	public override void BulletFly (Vector3 mPosTarget)
	{
		// The arrow uses the bow-specific ballistic velocity and falls under gravity until it hits
		// something.
		MyRigidbody.velocity = Util.BallisticVelForBow(mPosTarget,transform.position);
	}

	void OnCollisionEnter(Collision collision)
	{
		// Hitting an object with the shooter's own tag is ignored, so an arrow does not stick to
		// its own side.
		if(WeaponFire.Equals(collision.gameObject.tag))
		{
			return;
		}
		// The arrow is frozen in place and its collider is disabled, so it stays stuck where it
		// hit and cannot register a second hit.
		MyRigidbody.useGravity = false;
		MyRigidbody.isKinematic = true;
		MyRigidbody.drag = 1000;
		MyRigidbody.freezeRotation = true;
		MyRigidbody.rotation = transform.rotation;

		GetComponent<BoxCollider>().enabled = false;

		Vector3 angles = transform.localEulerAngles;
		// The rotation is cleared before re-parenting, then the saved z angle is applied again,
		// flipped by the target's x scale so the arrow follows a mirrored target.
		transform.localEulerAngles = Vector3.zero;
		transform.parent = collision.transform;
		angles.z = angles.z * collision.transform.localScale.x;
		transform.localEulerAngles = angles;

		// The arrow takes the target's local scale.
		transform.localScale = collision.transform.localScale;
		
		CharacterEntity target = collision.gameObject.GetComponent<CharacterEntity>();
		// Targets with no CharacterEntity (floors, walls) pass null, and GetHit then does nothing.
		GetHit(target,true);
		Invoke("DeleteBow",5f);
	}
	/// <summary>
	/// Gets the hit.
	/// </summary>
	/// <param name="character">Character.</param>
	/// <param name="isBody">If set to <c>true</c> is body.</param>
	public override void GetHit (CharacterEntity character, bool isBody)
	{
		hitCharacter = character;
		
		if(character != null)
		{
			if(character.CurrentHp <= 0)
			{
				return;
			}
			
			float attack = 0;
			
			character.DetectDirectionOfAttack(CurrentDirection);
			
			if(isBody)
			{
				if(character.tag.Equals("Player"))
				{
					// Players take a tenth of the damage that enemies take.
					attack = (Attack / 2.0f - character.Defence / 4.0f) / 10;
				}
				else if(character.tag.Equals("Enemy"))
				{
					attack = Attack / 2.0f - character.Defence / 4.0f;
				}
			}
				

			// The attack is not clamped to zero here, unlike the base GetHit.
			character.GetShootAtContact(attack,transform.localPosition);
			
			if(character.CurrentCharacterType == CharacterType.ENEMY)
			{
				// The slow is restored after five seconds by RecoverySpeed.
				character.Speed /= 4.0f;
			}
			else 
			{
				character.Speed /= 2.0f;
			}
			
			Invoke("RecoverySpeed",5.0f);
		}
	}

	/// <summary>
	/// assign rotation for the arrowVisual to match the direction of the arrow object's velocity
	/// </summary>
	void Update()
	{
		// Gravity is switched off on impact, so this stops turning the arrow once it is stuck.
		if(MyRigidbody.useGravity)
		{
			Vector3 dir = MyRigidbody.velocity;
			float zRotation = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis( zRotation, Vector3.forward);
		}
	}
	
	void RecoverySpeed()
	{
		// hitCharacter is only set once GetHit has run, so this does nothing before a hit.
		if(hitCharacter != null)
		{
			hitCharacter.RecoverySpeed();
			DeleteBow();
		}
	}

	/// <summary>
	/// Deletes the bow.
	/// </summary>
	public void DeleteBow()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// This also restores the target's speed if the arrow is disabled or destroyed early.
	/// </summary>
	void OnDisable()
	{
		RecoverySpeed();
	}
}
