/*
 * Melee weapon that attacks in a burst. CreateBullet plays a Load clip, and its completion
 * callback StartShot begins a chain: Chainsawing spawns a short-lived hit object at the Turret,
 * and AnimationShot schedules the next one 0.1 s later. mNumberAttack counts the hits left, so
 * each burst deals up to 20 hits before the weapon lowers and waits TimeToNextAttack. Ammo is
 * checked but never spent here.
 */
using UnityEngine;

public class Chainsaw : WeaponBase {

	/// <summary>
	/// Hits left in the current burst; reset to 20 by each CreateBullet.
	/// </summary>
	private int mNumberAttack = 20;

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
		if(BulletCurrent < 0) return false;
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("Chainsaw_attk0001");
		MasterAudio.PlaySound3DAtTransform ("chainsaw_idle", transform, 1, null, 0, null, false, false);
		return true;
	}

	private void Chainsawing() {
		// Returning here ends the chain, since no further Invoke is scheduled.
		if(IsChange) {
			return;
		}
		GameObject bullet = Instantiate(BulletAsset) as GameObject;
		bullet.transform.parent = CharacterManager.Instance.transform;
		bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0f);
		bullet.transform.localScale = new Vector3( 1, 1, 1);
		bullet.SetActive(true);
		bullet.GetComponent<BulletBase>().InitData(Attack, Speed, Range, Penetration, Diffusion, transform, (Vector2)Turret.localPosition);
		mNumberAttack --;
		AnimationShot();
	}

	public override void CreateBullet (Vector2 posEnd)
	{
		if(IsVibrating || IsReloading || BulletCurrent < 1) return;
		mNumberAttack = 20;
		if(CurrentCharacterType == CharacterType.PLAYER && posEnd != Vector2.zero) {
			UpdateEulerAngles(posEnd);
		}
		AudioManager.Instance.PlayWeaponAttackSound(WeaponType.CHAINSAW);
		CurrentAnimator.Play ("Load");
		CurrentAnimator.AnimationCompleted = StartShot;
	}

	private void StartShot(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// Clearing the callback keeps it from firing again when the Shot and Down clips finish.
		CurrentAnimator.AnimationCompleted = null;
		PlayAttackSound();
		Chainsawing();
	}

	public override void Update ()
	{

	}
	
	public override void UpdateEulerAngles (Vector3 targetPosPixel)
	{
		base.UpdateEulerAngles (targetPosPixel);
	}

	protected override void AnimationShot ()
	{
		IsVibrating = true;
		if(mNumberAttack > 0) {
			CurrentAnimator.Play ("Shot");
			if( mNumberAttack > 0) {
				Invoke("Chainsawing",0.1f);
			}
		} else {
			// After the last hit, once 20 Chainsawing calls have counted down to 0, the weapon
			// resets its tilt and stays busy until VibratingFinish runs.
			ElapsedTimeToNextAttack = 2f;
			Invoke("VibratingFinish" ,TimeToNextAttack);
			transform.parent.eulerAngles = new Vector3(0, transform.parent.eulerAngles.y, 0f);
			CurrentAnimator.Play ("Down");
		}
	}

	protected void VibratingFinish() {
		IsVibrating = false;
	}
	public override void ReloadAnimation ()
	{
	}
	
	public override void HandleWhenPlayerDied ()
	{
		base.HandleWhenPlayerDied ();
	}
}
