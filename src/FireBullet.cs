/*
 * Damages characters standing inside its trigger on every physics step, scaling damage by frame
 * time: damage 100 against Defence 40 gives (50 - 10) * 2 = 80 per second.
 */
using UnityEngine;

public class FireBullet : MonoBehaviour 
{
	float damage;

	public void SetDamage(float pDamge)
	{
		damage = pDamge;
	}
	void OnTriggerStay (Collider other)
	{
		CharacterEntity character = other.GetComponent <CharacterEntity> ();

		if(character != null && character.CurrentHp > 0)
		{
			GetHit (character);
		}
	}

	/// <summary>
	/// Gets the hit.
	/// </summary>
	/// <param name="character">Character.</param>
	private void GetHit(CharacterEntity character)
	{
		float attack = (damage / 2 - character.Defence / 4) 
			* Time.deltaTime * 2;

		if(attack < 0)
		{
			attack = 0;
		}
		// Burn state is applied before the damage is delivered.
		character.GetBurned();
		
		character.GetShootAtContact(attack,transform.localPosition);
	}
}
