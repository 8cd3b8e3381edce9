/*
 * Helicopter gunfire trigger that damages every live character inside it on each physics step,
 * plus sound hooks for firing and for the end of its animation.
 */
using UnityEngine;

public class HelicopterBullet : MonoBehaviour {

	public float damage;
	public void SetDamage(float pDamge)
	{
		damage = pDamge; 
	}

	/// <summary>
	/// Raises the trigger stay event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerStay(Collider other)
	{
		CharacterEntity character = other.GetComponent<CharacterEntity>();
		if(character != null && character.CurrentHp > 0)
		{
			GetHit(character);
		}
	}
	
	/// <summary>
	/// Gets the hit.
	/// </summary>
	/// <param name="character">character.</param>
	private void GetHit(CharacterEntity character)
	{
		// Per-step damage, e.g. damage 40, defence 20 and a 0.02 fixed step: (20 - 5) * 0.02 * 2 =
		// 0.6; negative results clamp to 0.
		float attack = (damage/2 - character.Defence/4)*Time.fixedDeltaTime*2;
		if(attack < 0)
			attack = 0;
		
		character.GetShootAtContact(attack, character.transform.localPosition);
	}
	
	public void PlaySound()
	{
		MasterAudio.PlaySound("machinegun_heli");
	}

	public void OnEndAnimation(){
		this.transform.gameObject.SetActive(false);
		MasterAudio.FadeOutAllOfSound("helicopter", 3);
	}
}
