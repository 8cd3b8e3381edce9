using UnityEngine;

/// <summary>
/// Shield that drains a power pool as it zaps nearby enemies and absorbs enemy bullets; at zero
/// power it shrinks away and deactivates.
/// </summary>
public class ShieldElectric : BulletBase
{
	#region member variable
	//Shield electric
	public tk2dSprite Shield;
	public bool isProtected = false;
	protected float searchingRange = 3.7f;
	private float ElectricPower = 0;
	private float ElectricPowerBase = 100;
	#endregion

	/// <summary>
	/// Sets the elelectric power. neu >0 la on, nguoc lai off
	/// </summary>
	/// <param name="ElectricPowerDown">The elelectric power down.</param>
	public void SetElectricPower(float ElectricPowerDown)
	{
		// Any power of zero or below switches the shield off, so a drain that overshoots still
		// ends up at exactly zero.
		if(ElectricPowerDown > 0)
		{
			isProtected = true;
			ElectricPower = ElectricPowerDown;
			//Set alpha
			Shield.color = new Color(Shield.color.r,Shield.color.g,Shield.color.b,Shield.color.a/2);
			Invoke("TriggerAlpha",.01f);
			// Only a full charge of 100 plays the pop-in scale tween; partial drains just update
			// the alpha.
			if(ElectricPower == ElectricPowerBase)
			{
				Shield.color = new Color(Shield.color.r,Shield.color.g,Shield.color.b,1f);
				transform.localScale = Vector3.one;
				iTween.ScaleFrom(gameObject, iTween.Hash("x",2f,"y",2f,"islocal",true,"time",0.09f));
				Invoke("LiveScale", 0.5f);
			}
		}
		else
		{
			isProtected = false;
			ElectricPower = 0;
			gameObject.GetComponent<TweenScale>().enabled = false;
			iTween.ScaleTo(gameObject, iTween.Hash("x",1.7f,"y",1.7f,"islocal",true,"time",0.12f,"easetype",iTween.EaseType.easeOutCubic));
			Invoke("OutScale", 0.2f);
		}
	}

	/// <summary>
	/// Gets the elelectric power.
	/// </summary>
	/// <returns>The elelectric power.</returns>
	public float getElectricPower()
	{
		return ElectricPower;
	}
	
	/// <summary>
	/// Gets the elelectric power base.
	/// </summary>
	/// <returns>The elelectric power base.</returns>
	public float getElectricPowerBase()
	{
		return ElectricPowerBase;
	}

	/// <summary>
	/// Does the update.
	/// </summary>
	public void DoUpdate()
	{
		if(isProtected)
		{
			CheckCollider();
		}
	}

	/// <summary>
	/// Checks the collider.
	/// </summary>
	public void CheckCollider()
	{
		// Enemies hit by the shield take energy damage every frame while in range; each enemy
		// bullet touching it costs shield power and is removed.
		if(isProtected)
		{
		Collider[] colliders = Physics.OverlapSphere(transform.position, searchingRange);
		for (int i = 0; i < colliders.Length; i++) {
			CharacterEntity character = colliders[i].gameObject.GetComponent<CharacterEntity>();
			BulletBase bullet = colliders[i].gameObject.GetComponent<BulletBase>();
			if(character!=null)
			{
				if(LayerMask.LayerToName(colliders[i].gameObject.layer).Equals("Enemy"))
					if(character.CurrentCharacterType == CharacterType.ENEMY && character.CurrentHp > 0)
				{
					GetHit(character,true);
					CharacterManager.Instance.player.ShowShieldHitEffect(character.transform.position);
				}
			}else if(bullet!=null)
			{
				if(LayerMask.LayerToName(colliders[i].gameObject.layer).Equals("Bullet"))
					if(bullet.WeaponFire.Equals("Enemy"))
					{
						// Example: an enemy bullet with attack 40 against player defence 20 drains
						// (20 - 5) / 10 = 1.5 power. This drain is not scaled by frame time,
						// unlike contact damage, but is likewise clamped at zero.
						SetElectricPower(ElectricPower - Mathf.Max(0, (bullet.Attack/2 - CharacterManager.Instance.player.Defence/4)/10));
						CharacterManager.Instance.player.ShowShieldHitEffect(bullet.transform.position);
						bullet.RemoveBullet(transform);
					}
			}
		}
	  }
	}

	/// <summary>
	/// Gets the hit.
	/// </summary>
	/// <param name="character">Character.</param>
	public override void GetHit (CharacterEntity character, bool isBody)
	{
		if(character != null)
		{
			if(character.CurrentHp <= 0)
				return;

			float Damage = 0;
			if(isBody)
			{
				if(character.tag.Equals("Player"))
				{
					// The player takes a tenth of the contact damage the enemy formula gives.
					Damage = (Attack/2 - character.Defence/4)/10;
				}else if(character.tag.Equals("Enemy"))
				{
					Damage = Attack/2 - character.Defence/4;
				}
				
			}
			// Per-second damage is scaled by frame time; a result below zero is clamped so weak
			// attacks never restore shield power.
			Damage *=Time.deltaTime;
			if(Damage< 0)
				Damage = 0;
			SetElectricPower(ElectricPower - Damage);
			// Setting IsEnergy makes the character's GetShootAtContact skip its hit effects once
			// and then clear the flag.
			character.IsHeadShot = false;
			character.IsEnergy = true;
			character.GetShootAtContact(Damage, transform.localPosition);
		}
	}

	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = new Color( 1,1,1 , 0.5f);
		Gizmos.DrawSphere( transform.position , searchingRange );
	}

	/// <summary>
	/// Lives the scale.
	/// </summary>
	private void LiveScale()
	{
		gameObject.GetComponent<TweenScale>().enabled = true;		
	}
	
	/// <summary>
	/// Outs the scale.
	/// </summary>
	private void OutScale()
	{
		gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// Triggers the alpha.
	/// </summary>
	private void TriggerAlpha()
	{
		// Alpha follows the remaining power fraction plus 0.1, so a nearly drained shield stays
		// faintly visible.
		Shield.color = new Color(Shield.color.r,Shield.color.g,Shield.color.b, ElectricPower/ElectricPowerBase + 0.1f);
	}
}
