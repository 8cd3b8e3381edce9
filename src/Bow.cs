/*
 * Ranged weapon that fires a fan of arrows. CreateBullet starts the WaitForShot coroutine, which
 * waits briefly, then spends one unit of ammo and spawns three to five arrows spread sideways
 * around the aim point. For an enemy-held bow, Update turns the parent toward the player. That
 * aiming pauses for two seconds after each shot because WaitForShot stamps mStartTime at both its
 * start and its end. IsVibrating marks a shot in progress and blocks new ones until the coroutine
 * clears it.
 */
using UnityEngine;
using System.Collections;

public class Bow : WeaponBase {

	/// <summary>
	/// Time of the last shot stamp; Update skips aiming until two seconds past it, and since it
	/// starts at zero, also for the first two seconds of play.
	/// </summary>
	private float mStartTime;

	public override void Init (CharacterEntity character, WeaponType weaponType)
	{
		base.Init (character, weaponType);
		if(CurrentCharacterType == CharacterType.ENEMY) {
			Target = CharacterManager.Instance.player.transform;
		}
		if(Cartouche) Cartouche.gameObject.SetActive(false);
		Turret = Utilizer.FindChildByName(transform, "Turret");
		BulletAsset = MyPrefabManager.GetCommonPrefabPath("BowBullet") as GameObject;
	}

	public override bool ChangeWeapon ()
	{
		IsVibrating = false;
		ChangeWeaponFinish();
		// A count of zero still returns true; only a negative count refuses the switch.
		if(BulletCurrent < 0) return false;
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("bow_shoot0001");
		return true;
	}

	public override void Update ()
	{
		if(mStartTime + 2.0f > Time.time) return;
		base.Update ();
		if(Target != null) {
			if(transform.parent.position.x > Target.transform.position.x ) {
				// The angle is measured to the player's position while the side test above uses
				// Target; both branches add 30 degrees, and the y turn of 180 mirrors the sprite.
				transform.parent.eulerAngles = new Vector3 (0, 180, - Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
				         											transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg +30) ;
			}
			else {
				transform.parent.eulerAngles = new Vector3 (0, 180,
				    180 + Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
				         					transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg +30) ;
			}
		}
		
	}

	public override void CreateBullet (Vector2 posEnd)
	{
		base.CreateBullet (posEnd);
		// base.CreateBullet runs before this guard, so it runs even when the shot is refused.
		if(IsVibrating || IsReloading || BulletCurrent < 1) return;
		IsVibrating = true;
		iTween.Stop(this.gameObject);
		StartCoroutine(WaitForShot(posEnd));
	}

	/// <summary>
	/// The shot holds the weapon busy for 0.25 s before release and 0.25 s after; IsVibrating is
	/// cleared at the end even when a weapon change skipped the release.
	/// </summary>
	private IEnumerator WaitForShot(Vector2 posEnd)
	{
		mStartTime = Time.time;
		CurrentAnimator.Play ("Shot");
		yield return new WaitForSeconds(0.25f);
		if(!IsChange) {
			if(BulletCurrent >= 1) {
				BulletCurrent--;
			}
			if(CurrentCharacterType == CharacterType.PLAYER) {
				HUDManager.Instance.SetBulletCurrent(BulletCurrent);
				UpdateEulerAngles(Util.BallisticVel(posEnd, transform.position));
			}
			PlayAttackSound();
			int numArrows = GetNumArrows();
			int gap = numArrows / 2;
			// Centres the fan on posEnd: for 3 arrows gap is 1 and offset 0, giving x shifts of
			// -2, 0 and 2; for 4 arrows gap is 2 and offset 0.5, giving -3, -1, 1 and 3.
			float offset = numArrows % 2 == 0 ? 0.5f : 0.0f;
			for(int i =0; i < numArrows; i++) {
				GameObject bullet = Instantiate(BulletAsset) as GameObject;
				bullet.transform.parent = CharacterManager.Instance.transform;
				bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1f);
				bullet.transform.localScale = new Vector3( 1, 1, 1);
				bullet.GetComponent<BulletBase>().InitData(Attack, Speed, Range, Penetration, Diffusion, transform, posEnd + (i - gap + offset) * Vector2.right * 2);
				bullet.SetActive(true);
				// The rotation is read from the velocity that InitData gave the arrow; absolute
				// values keep the angle within 0 to 90 degrees.
				bullet.transform.localEulerAngles = new Vector3(bullet.transform.eulerAngles.x,
				                                                bullet.transform.eulerAngles.y,
				                                                Mathf.Atan2(Mathf.Abs(bullet.rigidbody.velocity.y), Mathf.Abs(bullet.rigidbody.velocity.x)) * Mathf.Rad2Deg);	
			}
		}
		
		yield return new WaitForSeconds(0.25f);
		mStartTime = Time.time;
		IsVibrating = false;
	}

	private int GetNumArrows()
	{
		// Levels 0 to 9 give 3 arrows, 10 to 19 give 4, and 20 and above give 5.
		if(mLevel < 10) return 3;
		else if(mLevel < 20) return 4;
		else return 5;
	}

	public override void UpdateEulerAngles (Vector3 targetPosPixel)
	{
		// For a target on the left, absolute values fold the angle into 0 to 90 degrees; otherwise
		// atan2 gives the full signed angle.
		if(targetPosPixel.x < 0)
			transform.parent.localEulerAngles = new Vector3(0,0, Mathf.Atan2(Mathf.Abs(targetPosPixel.y), Mathf.Abs(targetPosPixel.x)) * Mathf.Rad2Deg );
		else
			transform.parent.localEulerAngles = new Vector3(0,0, Mathf.Atan2(targetPosPixel.y, targetPosPixel.x) * Mathf.Rad2Deg );
	}

	public override void ReloadAnimation ()
	{
		base.ReloadAnimation ();
	}

	public override void HandleWhenPlayerDied ()
	{
		base.HandleWhenPlayerDied ();
	}

	public override void ReloadAnimationFinish ()
	{
		// Stopping and resetting leaves the sprite on the first frame of the Shot clip instead of
		// playing it through.
		CurrentAnimator.Play ( "Shot");
		CurrentAnimator.StopAndResetFrame();
	}
}
