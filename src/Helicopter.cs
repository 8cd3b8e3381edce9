/*
 * Support weapon that calls in a helicopter. CreateBullet spends one charge and plays the Shot
 * clip. An event frame in that clip triggers AnimationDone, which shows the notify tween and calls
 * CallHelicopter two seconds later. The helicopter object is created once under the main camera
 * and later reused by reactivating it.
 */
using UnityEngine;

public class Helicopter : WeaponBase {

	public TweenScale notify;
	private HelicopterBullet helicopter;

	public override void Init (CharacterEntity character, WeaponType weaponType)
	{
		base.Init (character, weaponType);
		if(CurrentCharacterType == CharacterType.ENEMY) {
			Target = CharacterManager.Instance.player.transform;
		}
		if(Cartouche) Cartouche.gameObject.SetActive(false);
		CurrentAnimator.AnimationEventTriggered = AnimationDone;
		
	}
	
	private void AnimationDone(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo) {
		notify.gameObject.SetActive(true);
		notify.ResetToBeginning();
		notify.PlayForward();
		Invoke("CallHelicopter" , 2f);
		MasterAudio.PlaySound("helicopter" , 1f );
	}
	
	public void CallHelicopter()
	{
		// Damage is set only here, when the object is first built; later calls just reactivate it.
		if(helicopter == null) {
			GameObject helicopterObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/HelicopterObject")) as GameObject;
			helicopterObject.transform.parent = Camera.main.transform;
			// This local offset places the helicopter 11 units above the camera's centre.
			helicopterObject.transform.localPosition = new Vector3(0f , 11f , 0f);
			helicopter = helicopterObject.transform.GetChild(0).GetComponent<HelicopterBullet>();
			helicopter.SetDamage(Attack);
		}
		else {
			helicopter.gameObject.SetActive(true);
		}
		notify.gameObject.SetActive(false);
	}

	public override bool ChangeWeapon ()
	{
		IsVibrating = false;
		ChangeWeaponFinish();
		if(BulletCurrent < 0) return false;
		if(CurrentAnimator.IsPlaying("Reload")){
			CurrentAnimator.Stop();
		}
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("helicopter_call0001");
		return true;
	}

	public override void CreateBullet (Vector2 posEnd)
	{
		// This method never sets IsVibrating, so repeated calls are limited only by the other
		// flags and by ammo.
		if(IsVibrating || IsReloading || BulletCurrent < 1 || IsChange) return;
		
		if(BulletCurrent >= 1) {
			BulletCurrent--;
		}
		if(CurrentCharacterType == CharacterType.PLAYER) {
			HUDManager.Instance.SetBulletCurrent(BulletCurrent);
		}
		MasterAudio.PlaySound("radio" , 1f );
		if(CurrentCharacterType == CharacterType.PLAYER && posEnd != Vector2.zero) {
			UpdateEulerAngles(posEnd);
		}
		PlayAttackSound();
		CurrentAnimator.Play ("Shot");
	}
}
