/*
 * Controls a pistol-armed enemy. It spawns to the right of the game camera, walks toward its
 * target until it is inside a randomly chosen firing range, and then shoots on a random timer.
 * Init sets the stats and the starting state, and InitWeapon builds the gun and parents it. Each
 * DoUpdate mirrors the body toward the target and, while ForceFollowPlayer is set, calls MoveByAI.
 * Damage arrives through GetShootAtContact, which plays a hit reaction, lowers HP, clips the
 * health bar and sets DIED at zero. The CurrentActionType setter reacts only to real state
 * changes, so DIED starts Died and the IEDie coroutine, which tips the body over and removes the
 * enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy type has pistol gun
/// </summary>
public class PistolEnemy : BaseEnemy 
{
	public override void Init (params object[] inputs)
	{
		base.Init(inputs);
		
		// Init param
		CurrentEnemyType = EnemyType.PISTOL_ENEMY;
		// Assigning the state goes through the overridden setter, which plays "Run" only because
		// the state actually changes here.
		CurrentActionType = ActionType.RUN_FORWARD;

		// Chosen once per spawn. With 24.5 the enemy stops advancing and starts firing only within
		// 24.5 units.
		DistanceToTarget = Random.Range(20f, 30f);
		MinTimeAttack = 0.5f; MaxTimeAttack = 2;
		TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
		Speed = 800;
		OrgSpeed = Speed;
		CurrentHp = MaxHP = 95;
		Defence = 10;
		Diffusion = true;
		Money = 10;

		// Init position
		transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85, GameManager.Instance.gameCamera.transform.localPosition.y + 10, transform.localPosition.z);

		// Init level
		int distancePlayerCanRun = (int) inputs[0];
		// inputs[0] must be a boxed int: another type throws InvalidCastException, and an empty
		// array throws IndexOutOfRangeException.
		Level = AppearanceEnemy.GetEnemyLevelByDistance(distancePlayerCanRun);
		// Set last, after every stat and the level have been assigned.
		IsInited = true;
	}
	
	public override void Reset ()
	{
		base.Reset();
		// Rotation and Z position are frozen so the body stays upright on the play plane, and drag
		// 10 damps its velocity.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		rigidbody.drag = 10;
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate();
		
		// Reverse Body
        if (MyTransform.position.x > TargetTransform.position.x)
        {
            // The x scale is 1 while right of the target and -1 while left, mirroring the sprite
            // to face it. The bar's local x scale is kept at the same sign and is written only
            // when it differs.
            MyTransform.localScale = new Vector3(1, MyTransform.localScale.y,
                                                    MyTransform.localScale.z);
			
			if (HpBar.gameObject.activeSelf)
			{
				if (HpBar.localScale.x != 1)
				{
					HpBar.localScale = new Vector2(1, HpBar.localScale.y);
				}
			}
        }
        else
        {
            MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y,
                                                    MyTransform.localScale.z);
			
			if (HpBar.gameObject.activeSelf)
			{
				if (HpBar.localScale.x != -1)
				{
					HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
				}
			}
        }
		
        switch (CurrentActionType)
        {
            case ActionType.IDLE:
            case ActionType.RUN_FORWARD:
            case ActionType.FREEZE:
				if (ForceFollowPlayer) 
				{
					MoveByAI();
				}
                break;

            case ActionType.JUMP:
                break;

            case ActionType.DIED:
                break;
        }
	}
	
	public override void Attack ()
	{
		base.Attack();
		
		// Out of range, neither a shot nor timer progress happens, so the countdown resumes from
		// where it stopped.
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget) {
			return;
		}
		
		// With TimeToNextShoot 1.2, deltaTime accumulates until the first call past 1.2 fires and
		// resets the count to zero.
		if (ElapsedTimeToNextShoot > TimeToNextShoot)
		{
			ElapsedTimeToNextShoot = 0;
			
			Vector3 playerPos = TargetTransform.position;
			// The aim keeps the target's x but jitters y by up to 2 units either way, and z
			// becomes 0 through the Vector2 conversion.
			playerPos = new Vector2(playerPos.x , Random.Range(playerPos.y - 2f, playerPos.y + 2f)); 
			
			CurrentWeapon.CreateBullet(playerPos);
			TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
		}
		else
		{
			ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}
	
	public override void Died ()
	{
		base.Died();
		
		StartCoroutine(IEDie());
	}
	
	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		
		if (CurrentActionType == ActionType.DIED) return;
		
		if (CurrentActionType == ActionType.IDLE || 
			CurrentActionType == ActionType.RUN_FORWARD ||
			CurrentActionType == ActionType.RUN_BACK)
		{
			IsHit = true;
			// The state must change before Play: setting IDLE runs the setter's Stop and sprite
			// swap, which would otherwise cancel the hit animation.
			CurrentActionType = ActionType.IDLE;
			
			// A contact more than 0.06 above the body's local position counts as a headshot.
			if (contactPoint.y - MyTransform.localPosition.y > (0.06f))
	        {
	            CurrentAnimator.Play("Headshot");
	        }
	        else
	        {
	            CurrentAnimator.Play("Hit");
	        }
			
			CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
		}
		
		CurrentHp -=  damage;
		
		HpBar.gameObject.SetActive(true);
		// The clip x is HP fraction minus 1. At 95/95 it is 0, and after 38 damage 57/95 = 0.6
		// gives -0.4, sliding the bar's visible part as HP drops.
		HpBarContent.ClipRect = new Rect(CurrentHp/MaxHP - 1, 0, 1, 1);
		
		// HP can go below zero. DIED reaches Died through the setter.
		if (CurrentHp <= 0) 
		{
			CurrentActionType = ActionType.DIED;
		}
	}
	
	public override ActionType CurrentActionType 
	{
		get {
			return base.CurrentActionType;
		}
		set {
			// Because of this guard, repeated assignments of the same state do not restart
			// animations or call Died twice.
			if (base.CurrentActionType != value)
			{
				base.CurrentActionType = value;
				
				switch (CurrentActionType)
		        {
		            case ActionType.IDLE:
		            case ActionType.FREEZE:
		                CurrentAnimator.Stop();
						if (AvatarSprite.spriteId != 7) 
						{
							AvatarSprite.SetSprite(7);
						}		                
		                break;
		
		            case ActionType.RUN_FORWARD:
		                CurrentAnimator.Play("Run");
		                break;
		
		            case ActionType.JUMP:
		                break;
		
		            case ActionType.DIED:
		                Died();
		                break;
		        }
			}
		}
	}
	
	public override void MoveByAI ()
	{
		base.MoveByAI();
		
		// Once within range the enemy switches to IDLE. Nothing here switches it back to
		// RUN_FORWARD.
		if (CurrentDistanceToTarget <= DistanceToTarget) 
		{
			CurrentActionType = ActionType.IDLE;
		}
	}
	
	public override void InitWeapon()
	{
		// The gun is built only once, and later calls keep the existing weapon.
		if (CurrentWeapon == null) {
			Transform weaponParent = Utilizer.FindChildByName(MyTransform, "Weapon");
			GameObject gun = (GameObject) Instantiate (MyPrefabManager.GetObjectPrefabPath("Weapon/Pistol"));
			
			CurrentWeapon = gun.GetComponent<WeaponBase> ();
			gun.transform.parent = weaponParent;
			// Zeroing the position after parenting puts the gun exactly on the "Weapon" child.
			gun.transform.localPosition = Vector3.zero;
			CurrentWeapon.Init (this,WeaponType.PISTOL);
			
		}
	}
	
	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
	}
	
	/// <summary>
	/// Timeline: at 0 s the body fades, the weapon and bar hide, and it rotates toward ±80° z. At
	/// 0.2 s it swaps sprite and rotates to ±90°. At 0.4 s it freezes, and at 1.4 s it is deleted.
	/// </summary>
	IEnumerator IEDie ()
	{
		TweenAlphaBody.enabled = true;
		CurrentWeapon.gameObject.SetActive(false);
		HpBar.gameObject.SetActive(false);
		CurrentAnimator.Stop();
		AvatarSprite.SetSprite("E_die");
		// Z rotation is left free so iTween can tip the body.
		MyRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
	
	
		Hashtable rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -80 : 80, 
			"easetype", iTween.EaseType.easeOutElastic, 
			"time", 0.4f);
		iTween.RotateTo(gameObject, rotateOption);		
		 yield return new WaitForSeconds(0.2f);
		
		AvatarSprite.SetSprite("E_die_2");
		rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -90 : 90, 
			"easetype", iTween.EaseType.easeOutElastic, 
			"time", 0.1f);
		 iTween.RotateTo(gameObject, rotateOption);
		
		 yield return new WaitForSeconds(0.2f);
		MyRigidbody.constraints =  RigidbodyConstraints.FreezeAll;
		
		 yield return new WaitForSeconds(1f);
		CharacterManager.Instance.DeleteEnemy(this);
	}
}
