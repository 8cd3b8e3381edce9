/*
 * Sniper weapon on WeaponBase. Init aims enemy copies at the player and hides the casing object.
 * CreateBullet spends one round per shot, then plays the sound, the shot animation and a casing,
 * and fires a pooled bullet from the Turret child at a fixed z of -0.1.
 */
using UnityEngine;

public class Sniper : WeaponBase
{
	public Sniper()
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
		
		if(Cartouche != null)
		{
			Cartouche.gameObject.SetActive(false);
		}
		
		Turret = Utilizer.FindChildByName(transform,"Turret");
	}
	
	/// <summary>
	/// Finishes the change animation and then checks ammo. A negative count reports failure.
	/// Otherwise the gun sprite returns to the first reload frame, and the reload animation
	/// restarts if a reload was in progress.
	/// </summary>
	public override bool ChangeWeapon()
	{
		IsVibrating = false;
		ChangeWeaponFinish();
		if(BulletCurrent < 0)
		{
			return false;
		}
		
		if(CurrentAnimator.IsPlaying("Reload"))
		{
			CurrentAnimator.Stop();
		}
		
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("reload_sniper0001");
		
		if(IsReloading)
		{
			ReloadAnimation();
		}
		
		return true;
	}
	
	public override void CreateBullet (Vector2 posEnd)
	{
		base.CreateBullet (posEnd);

		// The base call may have just started an enemy auto-reload, so IsReloading is checked
		// after it. Shots are also refused during the shot cooldown (IsVibrating) or a weapon
		// change.
		if (IsVibrating || IsReloading || BulletCurrent < 1 || IsChange)
		{
			return;
		}
		
		if(BulletCurrent >=1)
			BulletCurrent--;
		
		if(CurrentCharacterType == CharacterType.PLAYER)
			HUDManager.Instance.SetBulletCurrent(BulletCurrent);
		
		if(CurrentCharacterType == CharacterType.PLAYER)
		{
			UpdateEulerAngles(posEnd);
		}

		PlayAttackSound();
		AnimationShot();
		CartoucheAction();
		BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn();
		bullet.transform.parent = CharacterManager.Instance.transform;
		bullet.transform.position = new Vector3(Turret.position.x,Turret.position.y,-0.1f);
		bullet.transform.localScale = new Vector3(1,1,1);
		bullet.gameObject.SetActive(true);
		bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform,posEnd);
		if(bullet != null)
		{
			BulletManager.Instance.AddBulletList(bullet);
		}
	}
	
	public override void UpdateEulerAngles (Vector3 targetPosPixel)
	{
		base.UpdateEulerAngles (targetPosPixel);
	}
	
	public override void ReloadAnimation ()
	{
		base.ReloadAnimation ();
	}
	
	public override void HandleWhenPlayerDied ()
	{
		base.HandleWhenPlayerDied ();
	}
	
	public override void CartoucheAction ()
	{
		base.CartoucheAction ();
	}
}
