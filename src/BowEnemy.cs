/*
 * A ground enemy that keeps a random preferred range from its target, backs away when the target
 * is too close, and shoots at it on a random timer. Init sets its stats and places it 85 units
 * right of and 10 above the game camera. DoUpdate turns the body and HP bar toward the target and,
 * when ForceFollowPlayer is set, calls MoveByAI. Attack fires through the bow that InitWeapon
 * attaches. Setting CurrentActionType changes animation and speed, so GetShootAtContact assigning
 * DIED starts Died and the IEDie coroutine, which ends by handing the enemy to
 * CharacterManager.DeleteEnemy.
 */
using UnityEngine;
using System.Collections;

public class BowEnemy : BaseEnemy
{
	public BowEnemy()
	{
	}
	
	public override void Init(params object[] inputs)
	{
		base.Init(inputs);
		CurrentEnemyType = EnemyType.BOW_ENEMY;
		CurrentActionType = ActionType.RUN_FORWARD;
		// The preferred range is drawn once per Init. The escape distance sits 10 below it: with
		// 30, the enemy retreats inside 20 and stands idle between 20 and 30.
		DistanceToTarget = Random.Range(25f, 40f);
		DistanceForEscape = DistanceToTarget-10;
		MinTimeAttack = 0.5f;
		MaxTimeAttack = 2f;
		TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
		Speed = 900;
		OrgSpeed = Speed;
		MaxHP = 95f;
		CurrentHp = MaxHP;
		Defence = 10;
		Diffusion = true;
		Money = 10;
		transform.localPosition = new Vector3 (GameManager.Instance.gameCamera.transform.localPosition.x + 85, GameManager.Instance.gameCamera.transform.localPosition.y + 10, transform.localPosition.z);
		// inputs[0] must be a boxed int. Unboxing any other type throws InvalidCastException.
		int distance = (int)inputs [0];
		Level = AppearanceEnemy.GetEnemyLevelByDistance (distance);
		IsInited = true;
	}
	
	public override void Reset()
	{
		base.Reset();
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		rigidbody.drag = 10;
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate();
		// The body's x scale is 1 when it stands right of the target and -1 when left. The HP
		// bar's x scale follows the same sign and is only written when it differs.
		if (MyTransform.position.x > TargetTransform.position.x) {
// common
			MyTransform.localScale = new Vector3(1, MyTransform.localScale.y, MyTransform.localScale.z);
// hp bar
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != 1) {
					HpBar.localScale = new Vector2 (1, HpBar.localScale.y);
				}
			}
		} else {
// common
			MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y, MyTransform.localScale.z);
// hp bar
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != -1) {
					HpBar.localScale = new Vector2 (-1, HpBar.localScale.y);
				}
			}
		}
		
		// RUN_BACK shares the IDLE/RUN_FORWARD/FREEZE handling, so a retreating enemy keeps
		// re-evaluating its range. JUMP and DIED do nothing here.
		switch (CurrentActionType)
		{
		case ActionType.IDLE:
		case ActionType.RUN_FORWARD:
		case ActionType.FREEZE:
			if (ForceFollowPlayer)
				MoveByAI();
			break;
		case ActionType.RUN_BACK:
			if (ForceFollowPlayer)
				MoveByAI();
			break;
		case ActionType.JUMP:
			break;
		case ActionType.DIED:
			break;
		}
	}

	public override void Attack()
	{
	
		base.Attack();
		// Out of range, the timer does not advance either, so the countdown resumes where it
		// stopped once the target comes close again.
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget) 
			return;
		// The timer grows by deltaTime per in-range call. With TimeToNextShoot at 1.2, a shot
		// fires after about 1.2 s of Attack calls, and then a new 0.5–2 s wait is drawn.
		if (ElapsedTimeToNextShoot > TimeToNextShoot) {
			ElapsedTimeToNextShoot = 0;
			Vector3 playerPos = TargetTransform.position;
			// The aim keeps the target's x but moves y randomly within ±2, so shots scatter
			// vertically.
			playerPos = new Vector2 (playerPos.x, Random.Range (playerPos.y - 2f, playerPos.y + 2f));
			CurrentWeapon.CreateBullet (playerPos);
			TimeToNextShoot = Random.Range (MinTimeAttack, MaxTimeAttack);
		} else {
			ElapsedTimeToNextShoot += Time.deltaTime;
		}
	
	}
	
	public override void Died()
	{
		base.Died();
		StartCoroutine(IEDie());
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		// The base handler still runs before this check, but a dead enemy takes no further damage
		// or animation.
		if (CurrentActionType == ActionType.DIED) return;
		// Only idle or running states get a hit animation. Frozen or jumping enemies lose HP
		// without one.
		if (CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUN_FORWARD ||
			CurrentActionType == ActionType.RUN_BACK) {
			IsHit = true;
			CurrentActionType = ActionType.IDLE;
			// A contact point more than 0.06 above the enemy's local y plays Headshot; anything
			// lower plays Hit.
			if (contactPoint.y - MyTransform.localPosition.y > 0.06f) {
				CurrentAnimator.Play ("Headshot");
			} else {
				CurrentAnimator.Play ("Hit");
			}
			CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
		}
		CurrentHp -= damage;
		HpBar.gameObject.SetActive(true);
		// The clip x is CurrentHp/MaxHP − 1: full HP gives 0, 47.5 of 95 gives −0.5, and 0 HP
		// gives −1, sliding the bar content out of view.
		HpBarContent.ClipRect = new Rect (CurrentHp/MaxHP-1f, 0, 1f, 1f);
		if (CurrentHp <= 0) {
			CurrentActionType = ActionType.DIED;
		}
	}

	public override ActionType CurrentActionType {
		get {
			return base.CurrentActionType;
		}
		set {
			// The setter acts only on a change, so re-assigning the current state restarts no
			// animation, and DIED calls Died just once.
			if (base.CurrentActionType != value) {
				base.CurrentActionType = value;
				switch (CurrentActionType) {
				case ActionType.IDLE:
					CurrentAnimator.Stop ();
					if (AvatarSprite.spriteId != 7) {
						AvatarSprite.SetSprite (7);
					}
					break;
				case ActionType.RUN_FORWARD:
					Speed = 900;
					CurrentAnimator.Play ("Run");
					break;
				case ActionType.RUN_BACK:
					Speed = 850;
					CurrentAnimator.Play ("RunBack");
					break;
				case ActionType.FREEZE:
					CurrentAnimator.Stop ();
					if (AvatarSprite.spriteId != 7) {
						AvatarSprite.SetSprite (7);
					}
					break;
				case ActionType.JUMP:
					break;
				case ActionType.DIED:
					Died ();
					break;
				}
			}
		}
	}
	
	public override void MoveByAI()
	{
		base.MoveByAI();
		// The retreat velocity points away from the target. Its x is fixedDeltaTime × Speed, and
		// vertical velocity is kept. The first retreating frame still uses the previous Speed,
		// since RUN_BACK (850) is set only afterwards.
		if (CurrentDistanceToTarget < DistanceForEscape) {
			if (MyTransform.position.x > TargetTransform.position.x) {
				MyRigidbody.velocity = new Vector3(1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
			}
			else {
				MyRigidbody.velocity = new Vector3(-1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
			}
			CurrentActionType = ActionType.RUN_BACK;
		} else if (CurrentDistanceToTarget >= DistanceForEscape && CurrentDistanceToTarget <= DistanceToTarget) {
			CurrentActionType = ActionType.IDLE;
		}
	}

	public override void InitWeapon ()
	{
		// The bow is created only once. Later calls keep the existing weapon.
		if (CurrentWeapon == null) {
			Transform weaponParent = Utilizer.FindChildByName(MyTransform, "Weapon");
			
			GameObject bow = Instantiate( MyPrefabManager.GetObjectPrefabPath("Weapon/Bow") ) as GameObject;
			CurrentWeapon = bow.GetComponent<WeaponBase>();
			bow.transform.parent = weaponParent;
			bow.transform.localPosition = Vector3.zero;
			CurrentWeapon.Init(this, WeaponType.BOW);
		}
	}
	
	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
	}
	
	IEnumerator IEDie()
	{
		// Death sequence: start the fade, hide weapon and HP bar, and show E_die. Free the z
		// rotation and tip 80° away from the target. After 0.2 s switch to E_die_2 and tip to 90°.
		// After 0.4 s freeze the body. After 1.4 s in all, delete the enemy.
		TweenAlphaBody.enabled = true;
		CurrentWeapon.gameObject.SetActive(false);
		HpBar.gameObject.SetActive(false);
		CurrentAnimator.Stop();
		AvatarSprite.SetSprite("E_die");
		MyRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		// The tilt is −80° when the enemy is right of the target and +80° when left.
		var rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -80f : 80f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
		iTween.RotateTo(gameObject, rotateOption);
		yield return new WaitForSeconds(0.2f);
		AvatarSprite.SetSprite("E_die_2");
		rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -90f : 90f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
		iTween.RotateTo(gameObject, rotateOption);
		yield return new WaitForSeconds(0.2f);
		MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		yield return new WaitForSeconds(1f);
		CharacterManager.Instance.DeleteEnemy(this);
	}
}
