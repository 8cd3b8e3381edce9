/*
 * Thrown weapon. CreateBullet starts the Shot clip, stores the aim point and schedules Shot 0.4 s
 * later; Shot spends one grenade and spawns it toward that point. AnimationShot toggles
 * IsVibrating, once at the throw and again TimeToNextAttack after release, so the two calls must
 * stay matched.
 */
using UnityEngine;

public class Grenade : WeaponBase {

	/// <summary>
	/// Holds the aim point because Shot is called by name through Invoke and takes no arguments.
	/// </summary>
	private Vector2 mPosTarget;
	
	public override void Init (CharacterEntity character, WeaponType weaponType)
	{
		base.Init (character, weaponType);
		if(CurrentCharacterType == CharacterType.ENEMY) {
			Target = CharacterManager.Instance.player.transform;
		}
		BulletAsset = MyPrefabManager.GetCommonPrefabPath("GrenadeBullet") as GameObject;
	}

	public override bool ChangeWeapon ()
	{
		IsVibrating = false;
		if(BulletCurrent < 0) return false;
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("gred_throw0001");
		return true;
	}
	
	public override void CreateBullet (Vector2 posEnd)
	{
		if(IsVibrating || IsReloading || BulletCurrent < 1) return;
		if(CurrentCharacterType == CharacterType.PLAYER) {
			UpdateEulerAngles(posEnd);
		}
		// A throw already under way blocks a second one.
		if(CurrentAnimator.IsPlaying("Shot") == false){
			mPosTarget = posEnd;
			CurrentAnimator.Play ("Shot");
			AnimationShot();
			Invoke ("Shot", 0.4f);
		}
	}

	private void Shot() {
		// If the weapon changed, no grenade is thrown and IsVibrating stays set until ChangeWeapon
		// clears it.
		if(IsChange) return;
		if(BulletCurrent >= 1) {
			BulletCurrent--;
			if(CurrentCharacterType == CharacterType.PLAYER) {
				HUDManager.Instance.SetBulletCurrent(BulletCurrent);
			}
		}
		
		PlayAttackSound();
		GameObject bullet = Instantiate(BulletAsset) as GameObject;
		bullet.transform.parent = CharacterManager.Instance.transform;
		bullet.transform.position = new Vector3(transform.position.x, transform.position.y, -0.1f);
		bullet.transform.localScale = new Vector3( 1, 1, 1);
		bullet.SetActive(true);
		bullet.GetComponent<BulletBase>().InitData(Attack, Speed, Range, Penetration, Diffusion, transform, mPosTarget);
		Invoke ("AnimationShot", TimeToNextAttack);
	}
	
	protected override void AnimationShot()
	{
		IsVibrating = !IsVibrating;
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
