/*
 * Runs a shotgun enemy. Init sets the stats and spawns it beside the camera, and InitWeapon
 * attaches a shotgun once. Each frame, DoUpdate turns the enemy toward the target and calls
 * MoveByAI to stop inside range, while Attack fires on a random timer. GetShootAtContact lowers
 * CurrentHp, and reaching zero sets DIED, whose setter calls Died and starts the IEDie coroutine
 * that removes the enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotGunEnemy : BaseEnemy {

	public override void Init(params object[] inputs) {
		base.Init (inputs);

		CurrentEnemyType				= EnemyType.SHOT_GUN_ENEMY;
		CurrentActionType 				= ActionType.RUN_FORWARD;
		
		// Stops and fires from 20 to 30 units away.
		DistanceToTarget				= Random.Range(20.0f, 30);
		MinTimeAttack 					= 1;
		MaxTimeAttack 					= 3;
		TimeToNextShoot 				= Random.Range(MinTimeAttack, MaxTimeAttack);
		Speed							= 800;
		OrgSpeed = Speed;

		CurrentHp = MaxHP = 95;
		Defence = 10;
		Diffusion						= true;
		Money							= 15;
		
		transform.localPosition = new Vector3 (GameManager.Instance.gameCamera.transform.localPosition.x + 85,
											   GameManager.Instance.gameCamera.transform.localPosition.y + 10,
											   transform.localPosition.z);
		// inputs[0] must be a boxed int; an empty array or any other type throws here.
		int distance 					= (int)inputs[0];
		Level							= AppearanceEnemy.GetEnemyLevelByDistance(distance);
		
		IsInited 						= true;
	}
	
	public override void Reset() {
		base.Reset();
		
		// Drag 10 damps sliding. Nothing in this class's death path clears it.
		rigidbody.constraints 			= RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		rigidbody.drag 					= 10;
	}

	
	public override void DoUpdate() {
		base.DoUpdate();

		// There is no ForceFollowPlayer gate, so the enemy turns toward the target on every frame.
		if (MyTransform.position.x > TargetTransform.position.x) {
			MyTransform.localScale 		= new Vector3 (1, MyTransform.localScale.y, MyTransform.localScale.z);
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != 1) {
					HpBar.localScale	= new Vector2(1, HpBar.localScale.y);
				}
			}
		} else {
			MyTransform.localScale 		= new Vector3 (-1, MyTransform.localScale.y, MyTransform.localScale.z);
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != -1) {
					HpBar.localScale	= new Vector2(-1, HpBar.localScale.y);
				}
			}
		}
		switch(CurrentActionType) {
			case ActionType.IDLE:
			case ActionType.RUN_FORWARD:
			case ActionType.FREEZE:
				if (ForceFollowPlayer){
					MoveByAI();
				} 
				break;
			case ActionType.JUMP:
				
				break;
			case ActionType.DIED:
				break;
			default:
				break;
		}
	}
	
	public override void Attack() {
		base.Attack();
		
		// Returning here before the timer grows means waiting time only counts while within
		// DistanceToTarget.
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget) return;
		if (ElapsedTimeToNextShoot > TimeToNextShoot) {
			ElapsedTimeToNextShoot 	= 0;
			Vector3 newTargetVector = TargetTransform.position;
			// The aim point keeps the target's x and picks a y within 2 units of it.
			newTargetVector = new Vector2(newTargetVector.x, Random.Range(newTargetVector.y - 2, newTargetVector.y + 2));
			CurrentWeapon.CreateBullet(newTargetVector);
			TimeToNextShoot			= Random.Range(MinTimeAttack, MaxTimeAttack);
		} else {
			ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}

	public override void Died() {
		base.Died();
		StartCoroutine(IEDie());
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)	{
		// The base handling runs before the DIED check, so it still sees hits on a dying enemy.
		base.GetShootAtContact(damage, contactPoint);

		if (CurrentActionType == ActionType.DIED) return;
		
		// Only a hit in IDLE or a run state switches the enemy to IDLE and plays Hit, or Headshot
		// when the contact is more than 0.06 above local y. The damage below applies in every
		// state except DIED.
		if (CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK) {
			IsHit							= true;
			CurrentActionType = ActionType.IDLE;
			
			if (contactPoint.y - MyTransform.localPosition.y > 0.06f) {
				CurrentAnimator.Play("Headshot");
			} else { 
				CurrentAnimator.Play("Hit");
			}
			CurrentAnimator.AnimationCompleted 				= HitCompleteDelegate;
		}

		CurrentHp -= damage;
		
		HpBar.gameObject.SetActive(true);
		// Example: 38 of 95 hit points gives a clip offset of 0.4 - 1 = -0.6, showing 40% of the
		// bar.
		HpBarContent.ClipRect 							= new Rect(CurrentHp/MaxHP-1, 0, 1, 1);
		if (CurrentHp <= 0) {
			CurrentActionType = ActionType.DIED;
		}
	}

	public override ActionType CurrentActionType {
		
		get {
			return base.CurrentActionType;
		}
		set	{
			// Effects run only on a real change, so Died is reached only on the first switch to
			// DIED.
			if (base.CurrentActionType != value) {
				
				base.CurrentActionType = value;
				
				switch(CurrentActionType) {
				case ActionType.IDLE:
				case ActionType.FREEZE:
					CurrentAnimator.Stop();
					// IDLE and FREEZE stop the animator and show sprite frame 7.
					if (AvatarSprite.spriteId != 7) {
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
				default:
					break;
				}
			}
		}
	}
	
	public override void MoveByAI() {
		base.MoveByAI();
		
		// Switches to IDLE once within DistanceToTarget; other movement comes from base.MoveByAI.
		if (CurrentDistanceToTarget <= DistanceToTarget) {
			CurrentActionType = ActionType.IDLE;
		}
	}
	
	
	public override void InitWeapon() {
		// Creates a shotgun only when there is no weapon, so repeat calls keep the existing one.
		if (CurrentWeapon == null) {
			Transform myWeapon = Utilizer.FindChildByName(MyTransform, "Weapon");
			GameObject newObj = (GameObject)Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/ShotGun"));
			CurrentWeapon = newObj.GetComponent<WeaponBase>();
			
			newObj.transform.parent = myWeapon;
			newObj.transform.localPosition = Vector3.zero;
			CurrentWeapon.Init(this, WeaponType.SHOTGUN);
		}
	}

	public override void OnCollisionEnter(Collision coll) {
		base.OnCollisionEnter(coll);
	}

	IEnumerator IEDie () {

		TweenAlphaBody.enabled = true;

		// The weapon and health bar are hidden here at the start of the fall, not in Died.
		CurrentWeapon.gameObject.SetActive(false);
		HpBar.gameObject.SetActive(false);
		CurrentAnimator.Stop();

		AvatarSprite.SetSprite("E_die");
		
		MyRigidbody.constraints 					= RigidbodyConstraints.FreezePositionZ |
													  RigidbodyConstraints.FreezeRotationX |
													  RigidbodyConstraints.FreezeRotationY;
		
		// Tilts ±80 and then ±90 degrees, with the sign chosen by which side of the target the
		// enemy is on. After that, all axes are locked and the enemy is deleted one second later.
		Hashtable rotateOption 						= iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x? -80 : 80,
																	"easetype", iTween.EaseType.easeOutElastic,
																	"time", 0.4f);
		iTween.RotateTo(gameObject, rotateOption);
		
		yield return new WaitForSeconds(0.2f);
		AvatarSprite.SetSprite("E_die_2");
		
		rotateOption 								= iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x? -90 : 90,
																	"easetype", iTween.EaseType.easeOutElastic,
																	"time", 0.1f);
		iTween.RotateTo(gameObject, rotateOption);
		
		yield return new WaitForSeconds(0.2f);
		
		MyRigidbody.constraints 					= RigidbodyConstraints.FreezePositionX |
													  RigidbodyConstraints.FreezePositionY |
													  RigidbodyConstraints.FreezePositionZ |
													  RigidbodyConstraints.FreezeRotation;
		yield return new WaitForSeconds(1f);
		
		CharacterManager.Instance.DeleteEnemy(this);
	}
}
