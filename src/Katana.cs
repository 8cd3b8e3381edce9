/*
 * Melee weapon with a four-step combo. Each CreateBullet plays the clip "Shot" plus the combo
 * index, spawns a hit object at the Turret and advances the index, wrapping from 3 back to 0. A
 * pause longer than comboTimeout resets the combo and plays End. Event frames in the clips call
 * DisplayEffect, which fades in the slash sprite chosen by the frame's event value.
 */
using UnityEngine;

public class Katana : WeaponBase {

	private const int COMBO_MAX = 4;
	private const float comboTimeout = 0.5f;
	private int combo = 0;

	public Sprite[] slashes;
	public SpriteRenderer slashEffect;

	public override void Init (CharacterEntity character, WeaponType weaponType)
	{
		base.Init (character, weaponType);
		if(CurrentCharacterType == CharacterType.ENEMY) {
			Target = CharacterManager.Instance.player.transform;
		}
		Turret = Utilizer.FindChildByName(transform, "Turret");
		BulletAsset = MyPrefabManager.GetCommonPrefabPath("KatanaReamer") as GameObject;
		CurrentAnimator.AnimationEventTriggered = DisplayEffect;
	}

	private void DisplayEffect(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo) {
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);
		// eventInt indexes slashes directly, so every event value used in the clips must fall
		// within the array.
		slashEffect.sprite = slashes[frame.eventInt];
		slashEffect.gameObject.SetActive(true);
		slashEffect.GetComponent<TweenAlpha>().ResetToBeginning();
		slashEffect.GetComponent<TweenAlpha>().PlayForward();
		// Only values 0 and 1 move the effect; any other value keeps its last position.
		switch(frame.eventInt) {
			case 0:
				slashEffect.transform.localPosition = new Vector3(0.15f, 0.0f, 0.0f);
				break;
			case 1:
				slashEffect.transform.localPosition = new Vector3(0.4f, 0.0f, 0.0f);
				break;
			default: break;
		}
	}

	public override bool ChangeWeapon ()
	{
		IsVibrating = false;
		if(BulletCurrent < 0) return false;
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("katana_hand_neutral");
		return true;
	}

	public override void CreateBullet (Vector2 posEnd)
	{
		if(IsVibrating || IsReloading || BulletCurrent < 1) return;
		if(CurrentCharacterType == CharacterType.PLAYER && posEnd != Vector2.zero) {
			UpdateEulerAngles(posEnd);
		}
		if(IsChange) return;
		// Example: four quick attacks play Shot0, Shot1, Shot2 and Shot3, and the fifth plays
		// Shot0 again.
		CurrentAnimator.Play ("Shot" + combo);
		PlayAttackSound();
		GameObject bullet = Instantiate(BulletAsset) as GameObject;
		bullet.transform.parent = CharacterManager.Instance.transform;
		bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0f);
		bullet.transform.localScale = new Vector3( 1, 1, 1);
		bullet.SetActive(true);
		bullet.GetComponent<BulletBase>().InitData(Attack, Speed, Range, Penetration, Diffusion, transform, (Vector2)Turret.localPosition);
		combo++;
		if(combo >= COMBO_MAX) {
			combo = 0;
		}
		// Rescheduling on each attack means ComboCountTime runs only 0.5 s after the last one.
		CancelInvoke("ComboCountTime");
		Invoke("ComboCountTime", comboTimeout);
	}
	
	private void ComboCountTime() {
		combo = 0;
		CurrentAnimator.Play ("End");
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
