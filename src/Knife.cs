/*
 * Melee weapon: each CreateBullet plays the Shot clip and spawns a hit object at the Turret, aimed
 * at the Turret's own local position. No ammo is spent and no busy flag is set here, so attacks
 * repeat as often as CreateBullet is called while the checks pass.
 */
using UnityEngine;

public class Knife : WeaponBase {

	public override void Init (CharacterEntity character, WeaponType weaponType)
	{
		base.Init (character, weaponType);
		if(CurrentCharacterType == CharacterType.ENEMY) {
			Target = CharacterManager.Instance.player.transform;
		}
		Turret = Utilizer.FindChildByName(transform, "Turret");
		BulletAsset = MyPrefabManager.GetCommonPrefabPath("KnifeReamer") as GameObject;
	}

	public override bool ChangeWeapon ()
	{
		IsVibrating = false;
		// A count of zero still allows the switch; only a negative count refuses it.
		if(BulletCurrent < 0) return false;
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("knife_hit0001");
		return true;
	}
	
	public override void CreateBullet (Vector2 posEnd)
	{
		if(IsVibrating || IsReloading || BulletCurrent < 1) return;
		// Aiming happens before the IsChange check, so a pending weapon change still turns the
		// arm.
		if(CurrentCharacterType == CharacterType.PLAYER && posEnd != Vector2.zero) {
			UpdateEulerAngles(posEnd);
		}
		if(IsChange) return;
		CurrentAnimator.Play ("Shot");
		PlayAttackSound();
		GameObject bullet = Instantiate(BulletAsset) as GameObject;
		bullet.transform.parent = CharacterManager.Instance.transform;
		bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0f);
		bullet.transform.localScale = new Vector3( 1, 1, 1);
		bullet.SetActive(true);
		bullet.GetComponent<BulletBase>().InitData(Attack, Speed, Range, Penetration, Diffusion, transform, (Vector2)Turret.localPosition);
	}

	public override void UpdateEulerAngles (Vector3 targetPosPixel)
	{
		base.UpdateEulerAngles (targetPosPixel);
	}

	public override void ReloadAnimation ()
	{
	}
	
	public override void HandleWhenPlayerDied ()
	{
		base.HandleWhenPlayerDied ();
	}
}
