/*
 * Controls a rocket-armed enemy that keeps its distance. It advances until within
 * DistanceToTarget, holds still in a band 10 units deep, and backs away when the target comes
 * closer than DistanceForEscape. Init sets stats, InitWeapon instantiates the launcher, and
 * DoUpdate mirrors the sprite and calls MoveByAI while following. Attack fires on a random 1.5–3.5
 * s timer, and GetShootAtContact plays hit reactions and sets DIED at zero HP. After that the
 * setter runs Died and the IEDie fall sequence. RUN_BACK is an added state with its own animation
 * and its own movement in MoveByAI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy type has rocket gun
/// </summary>
public class RocketEnemy : BaseEnemy 
{
	public override void Init (params object[] inputs)
	{
		base.Init(inputs);
		
		// Init param
		CurrentEnemyType = EnemyType.ROCKET_ENEMY;
		CurrentActionType = ActionType.RUN_FORWARD;

		// With 42, DistanceForEscape is 32: the enemy retreats under 32, idles from 32 to 42, and
		// keeps its state beyond 42.
		DistanceToTarget = Random.Range(35f, 50f);
		DistanceForEscape = DistanceToTarget - 10;
		MinTimeAttack = 1.5f; MaxTimeAttack = 3.5f;
		TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
		Speed = 550;
		OrgSpeed = Speed;
		CurrentHp = MaxHP = 95;
		Defence = 10;
		Diffusion = true;
		Money = 20;

		// Init position
		transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85, GameManager.Instance.gameCamera.transform.localPosition.y + 10, transform.localPosition.z);

		// Init level
		int distancePlayerCanRun = (int) inputs[0];
		Level = AppearanceEnemy.GetEnemyLevelByDistance(distancePlayerCanRun);
		IsInited = true;
	}
	
	public override void Reset ()
	{
		base.Reset();
		// Rotation and Z position are frozen so the body stays upright, and drag 10 damps its
		// motion.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		rigidbody.drag = 10;
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate();
		
		// Reverse Body
        if (MyTransform.position.x > TargetTransform.position.x)
        {
            // The x scale is 1 while right of the target and -1 while left. The bar's local x
            // scale follows that sign and is written only when it differs.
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
			// Retreating also runs MoveByAI on every update, so the backward velocity keeps being
			// applied while following.
			case ActionType.RUN_BACK:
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
		
		// Out of range, the timer is not advanced either.
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget) {
			return;
		}
		
		if (ElapsedTimeToNextShoot > TimeToNextShoot)
		{
			ElapsedTimeToNextShoot = 0;
			
			Vector3 playerPos = TargetTransform.position;
			// Aim y is jittered by up to ±2 units, and x stays exact.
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
		
		// A hit during RUN_BACK also interrupts the retreat with IDLE. The next MoveByAI sets
		// RUN_BACK again if the target is still too close.
		if (CurrentActionType == ActionType.IDLE || 
			CurrentActionType == ActionType.RUN_FORWARD ||
			CurrentActionType == ActionType.RUN_BACK)
		{
			IsHit = true;
			// This must precede Play, since the IDLE setter stops the animator.
			CurrentActionType = ActionType.IDLE;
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
		// At 95 HP, 40 damage leaves 55/95 ≈ 0.58, giving a clip x of about -0.42.
		HpBarContent.ClipRect = new Rect(CurrentHp/MaxHP - 1, 0, 1, 1);
		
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
					
					case ActionType.RUN_BACK:
						// Played only when entering RUN_BACK, because the setter ignores repeated
						// values.
						CurrentAnimator.Play("RunBack");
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
		if (CurrentDistanceToTarget < DistanceForEscape) 
		{
			if (MyTransform.position.x > TargetTransform.position.x)
			{
				// Velocity x is ±fixedDeltaTime × Speed, for example 0.02 × 550 = 11 units/s,
				// pointing away from the target while keeping vertical velocity.
				MyRigidbody.velocity = new Vector3(1, 0 , 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
			}
			else
			{
				MyRigidbody.velocity = new Vector3(-1, 0 , 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y; 
			}
			CurrentActionType = ActionType.RUN_BACK;
		}
		else if (CurrentDistanceToTarget >= DistanceForEscape && CurrentDistanceToTarget <= DistanceToTarget)
		{
			CurrentActionType = ActionType.IDLE;
		}
	}
	public override void InitWeapon()
	{
		// The launcher is instantiated only once per enemy and parented onto the "Weapon" child.
		if (CurrentWeapon == null) {
			Transform weaponParent = Utilizer.FindChildByName(MyTransform, "Weapon");
			GameObject gun = (GameObject) Instantiate (MyPrefabManager.GetObjectPrefabPath("Weapon/Rocket"));
			
			CurrentWeapon = gun.GetComponent<WeaponBase> ();
			gun.transform.parent = weaponParent;
			gun.transform.localPosition = Vector3.zero;
			CurrentWeapon.Init (this,WeaponType.ROCKET);
			
		}
	}
	
	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
	}
	
	/// <summary>
	/// Timeline: at 0 s the body fades, the weapon and bar hide, and it rotates toward ±80° z. At
	/// 0.2 s the sprite changes and it rotates to ±90°. At 0.4 s it freezes completely, and at 1.4
	/// s it is deleted.
	/// </summary>
	IEnumerator IEDie ()
	{
		TweenAlphaBody.enabled = true;
		CurrentWeapon.gameObject.SetActive(false);
		HpBar.gameObject.SetActive(false);
		CurrentAnimator.Stop();
		AvatarSprite.SetSprite("E_die");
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
