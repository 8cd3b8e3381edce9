/*
 * Tank rocket launcher on WeaponBase. Init targets the player for enemies and loads the TankBullet
 * prefab. Update re-aims the parent every frame. CreateBullet instantiates a new bullet from that
 * prefab at the Turret and spends no ammo.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class TankRocket : WeaponBase
{
	public TankRocket()
	{
	}

	// Use this for initialization
	public override void Init (CharacterEntity character ,WeaponType weaponType)
	{
		base.Init (character,weaponType);
		if (CurrentCharacterType == CharacterType.ENEMY)
		{
			Target = CharacterManager.Instance.player.transform;
		}
		Turret = Utilizer.FindChildByName(transform,"Turret");

		BulletAsset = MyPrefabManager.GetCommonPrefabPath("TankBullet") as GameObject;
	}
	
	/// <summary>
	/// Overrides the base, so a change here never stops the Weapon_Idle audio bus and always
	/// succeeds.
	/// </summary>
	public override bool ChangeWeapon()
	{
		return true;
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		if(Target != null)
		{
			// Overwrites the aim set by base.Update. Target decides only the side, while the angle
			// uses the player's position plus a 40 degree offset. For example, with the player
			// directly to the left at equal height, atan2(0, positive) is 0, which gives a z
			// rotation of 40.
			if(transform.parent.position.x > Target.transform.position.x)
				transform.parent.eulerAngles = new Vector3(0, 180, -Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
				                                                                transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 40);
			else
				transform.parent.eulerAngles = new Vector3(0, 180, Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
				                                                               transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 180 + 40);
		}
	}
	
	/// <summary>
	/// Unlike Sniper, there is no pooling and no ammo check. Each shot creates a new object and
	/// relies on the base call for enemy reload handling.
	/// </summary>
	public override void CreateBullet (Vector2 posEnd)
	{
		base.CreateBullet (posEnd);
		PlayAttackSound();
		AnimationShot();
		GameObject bullet = Instantiate(BulletAsset) as GameObject;
		bullet.transform.parent = CharacterManager.Instance.transform;
		bullet.transform.position = new Vector3(Turret.position.x,Turret.position.y,-0.1f);
		bullet.transform.localScale = new Vector3(1,1,1);
		
		bullet.GetComponent<BulletBase>().InitData(Attack, Speed, Range, Penetration, Diffusion, transform,posEnd);
		bullet.SetActive(true);
	}
	
	protected override void AnimationShot ()
	{
		CurrentAnimator.Play("Shoot");
		base.AnimationShot ();
	}

}
