/*
 * Damages "Player"-tagged colliders entering its trigger and attaches an electric effect to the
 * struck character.
 */
using UnityEngine;

public class LightningBullet : MonoBehaviour 
{
	/// <summary>
	/// The damage.
	/// </summary>
	float damage = 300;

	public void SetDamage(float pDamge)
	{
		damage = pDamge;
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.tag == "Player")
		{
			CharacterEntity character = other.gameObject.GetComponent <CharacterEntity> ();
			GetHit (character);
		}
	}
	
	/// <summary>
	/// Gets the hit.
	/// </summary>
	/// <param name="character">Character.</param>
	private void GetHit(CharacterEntity character)
	{
		// With the default damage 300 and Defence 40 this is (150 - 10) / 10 = 14; there is no
		// clamp at zero.
		float attack = (damage / 2.0f - character.Defence / 4.0f) / 10;

		character.GetShootAtContact(attack,Vector3.zero);

		Transform electric = PathologicalGames.PoolManager.Pools ["Effect"].Spawn ("ElectricPlayer");
		electric.parent = character.transform;
		electric.localPosition = Vector3.zero;
	}
}
