/*
 * Runs an enemy that carries a shield until the shield's own hit points are gone, then switches to
 * a random gun. Init sets the stats and spawns the enemy beside the camera, and InitWeapon
 * attaches the shield as CurrentWeapon. Each frame, DoUpdate turns the enemy toward the target and
 * calls MoveByAI, which stops it once in range, while Attack fires on a random timer.
 * GetShootAtContact sends damage into hpShield first; once the shield breaks, the enemy draws a
 * gun, its Defence drops and a different collider takes over. Setting DIED through the
 * CurrentActionType setter runs Died and the IEDie coroutine, which removes the enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShieldEnemy : BaseEnemy {

	/// <summary>
	/// Shield hit points, set to 100 in Init. Every hit lowers them while they are not below zero,
	/// and body damage starts only after they drop below zero.
	/// </summary>
	private float		hpShield;

	public BoxCollider bodyAndHeadCollider;

	public BoxCollider bodyCollider;

	/// <summary>
	/// Cached shield weapon: InitWeapon creates it once and reactivates it on later calls.
	/// </summary>
	private WeaponBase	shield;

	public override void Init(params object[] inputs) {
		base.Init (inputs);

		// Starts with the shield-up collider active; breaking the shield in GetShootAtContact
		// swaps these two.
		bodyAndHeadCollider.enabled = true;
		bodyCollider.enabled = false;

		CurrentEnemyType				= EnemyType.SHIELD_ENEMY;
		CurrentActionType 				= ActionType.RUN_FORWARD;
		
		// Stop range in units, for example 17.3. MoveByAI idles inside it and Attack fires only
		// within it.
		DistanceToTarget				= Random.Range(15.0f, 19);
		MinTimeAttack 					= 1;
		MaxTimeAttack 					= 3;
		TimeToNextShoot 				= Random.Range(MinTimeAttack, MaxTimeAttack);
		Speed							= 800;
		OrgSpeed = Speed;
		
		hpShield =  100;

		CurrentHp = MaxHP = 95;
		Defence = 30;
		Money							= 20;
		
		// Spawns 85 units right of and 10 units above the camera, keeping its own z.
		transform.localPosition = new Vector3 (GameManager.Instance.gameCamera.transform.localPosition.x + 85,
										    GameManager.Instance.gameCamera.transform.localPosition.y + 10,
										    transform.localPosition.z);
		// inputs[0] must be a boxed int; an empty array or any other type throws here, after the
		// stats above are already set.
		int distance 					= (int)inputs[0];
		Level 							= AppearanceEnemy.GetEnemyLevelByDistance(distance);
		
		IsInited 						= true;
	}

	public override void Reset() {
		base.Reset();
	
		// Frozen rotation and z position keep the body upright on the 2D plane. Drag 10 damps
		// sliding, and Died sets drag back to 0 so the body can fall.
		rigidbody.constraints 			= RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		rigidbody.drag 					= 10;
	}

	public override void DoUpdate() {
		base.DoUpdate();
		
		// Unless ForceFollowPlayer is set, this enemy neither turns nor moves.
		if (!ForceFollowPlayer) return;
		
		// Faces the target: x scale is 1 when the enemy is right of the target and -1 otherwise.
		// The health bar gets the same sign while it is shown.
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
		
		float distance = Vector2.Distance(MyTransform.position, TargetTransform.position);
		// Returning here before the timer grows means waiting time only counts while a shot is
		// allowed.
		if (distance > DistanceToTarget) return;
		// While the shield is the weapon, the enemy attacks only within 4 units; a gun from
		// InitSecondWeapon fires across the full DistanceToTarget.
		if ((CurrentWeapon.CurrentWeaponType == WeaponType.SHIELD && distance < 4) ||
			(CurrentWeapon.CurrentWeaponType != WeaponType.SHIELD)) {
			// Example: with TimeToNextShoot 2 at 60 frames a second, a shot comes after about 120
			// qualifying frames, and then a new interval is drawn.
			if (ElapsedTimeToNextShoot > TimeToNextShoot) {
				ElapsedTimeToNextShoot 	= 0;
				Vector3 newTargetVector = TargetTransform.position;
				newTargetVector = new Vector2(newTargetVector.x, Random.Range(newTargetVector.y - 2, newTargetVector.y + 2));
				CurrentWeapon.CreateBullet(newTargetVector);
				TimeToNextShoot			= Random.Range(MinTimeAttack, MaxTimeAttack);
			} else {
				ElapsedTimeToNextShoot += Time.deltaTime;
			}
		}
	}
	
	public override void Died() {
		base.Died();
		
		if (MyRigidbody.drag != 0)
			MyRigidbody.drag 				= 0;
		
		if (CurrentWeapon) {
			CurrentWeapon.gameObject.SetActive(false);
		}
		
		HpBar.gameObject.SetActive(false);
		CurrentAnimator.Stop();
		StartCoroutine(IEDie());
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)	{

		if (CurrentActionType == ActionType.DIED) return;

		// Example: hits of 30 take the shield from 100 to 70, 40, 10 and then -20. The fourth hit
		// breaks the shield, and the fifth hit reaches the body.
		if (hpShield < 0) {
			base.GetShootAtContact(damage, contactPoint);
			// Only in these three states does this method lower CurrentHp and play a hit
			// animation; a hit in FREEZE or JUMP changes neither here.
			if (CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK) {

				IsHit									= true;
				CurrentActionType 						= ActionType.IDLE;
				
				// A contact more than 0.06 above the enemy's local y counts as a headshot.
				if (contactPoint.y - MyTransform.localPosition.y > 0.06f) {
					CurrentAnimator.Play("Headshot");
				} else { 
					CurrentAnimator.Play("Hit");
				}

				CurrentHp -= damage;
				
				HpBar.gameObject.SetActive(true);
				// The clip offset is CurrentHp/MaxHP - 1. Full health gives 0, and 57 of 95 gives
				// -0.4, showing 60% of the bar.
				HpBarContent.ClipRect 							= new Rect(CurrentHp/MaxHP-1, 0, 1, 1);
				if (CurrentHp <= 0) {
					CurrentActionType = ActionType.DIED;
				}
				
				// Set after the change to IDLE, so the end of the hit animation is handled by the
				// base class's HitCompleteDelegate.
				CurrentAnimator.AnimationCompleted 				= HitCompleteDelegate;
			}
		} else {
			hpShield = hpShield - damage;

			//Play effect shot
			GameObject newCollisionHit = (GameObject)Instantiate(ShootToSteelEffect);
			
			newCollisionHit.transform.parent = MyTransform;
			
			// Places the spark 1.5 units past the weapon on the side facing the target, at the
			// height of the hit.
			if (MyTransform.position.x > TargetTransform.position.x) {
				newCollisionHit.transform.position = new Vector2(CurrentWeapon.transform.position.x - 1.5f, contactPoint.y);
			} else {
				newCollisionHit.transform.position = new Vector2(CurrentWeapon.transform.position.x + 1.5f, contactPoint.y);
			}
			newCollisionHit.SetActive(true);
			newCollisionHit.GetComponent<ParticleSystem>().Play();
			
			AudioManager.Instance.PlayRicochetSound(RicochetType.BULLET);
			if (CurrentActionType == ActionType.IDLE) {
				CurrentAnimator.Play("Hit");
			}

			// The weapon-type test lets this block run only once, because afterwards the current
			// weapon is a gun.
			if (hpShield <= 0 && CurrentWeapon.CurrentWeaponType == WeaponType.SHIELD) {

				shield.gameObject.SetActive(false);
				InitSecondWeapon();
				Defence = 10;

				bodyAndHeadCollider.enabled = false;
				bodyCollider.enabled = true;
			}
		}
	}

	public override ActionType CurrentActionType {

		get {
			return base.CurrentActionType;
		}
		set	{
			// Effects run only when the state actually changes, so assigning DIED again does not
			// call Died a second time.
			if (base.CurrentActionType != value) {
				
				base.CurrentActionType = value;

				switch(CurrentActionType) {
					case ActionType.IDLE:
					case ActionType.FREEZE:
						CurrentAnimator.Stop();
						// The idle sprite frame depends on ForceFollowPlayer: 7 when following, 20
						// otherwise.
						if (ForceFollowPlayer) {
							if (AvatarSprite.spriteId != 7) {
								AvatarSprite.SetSprite(7);
							}
						} else {
							if (AvatarSprite.spriteId != 20) {
								AvatarSprite.SetSprite(20);
							}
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
		
		if (CurrentDistanceToTarget <= DistanceToTarget) {
			CurrentActionType = ActionType.IDLE;
		}
	}


	public override void InitWeapon() {

		// Builds the shield under the child named "Weapon".
		if (shield == null) {
			Transform myWeapon 					= Utilizer.FindChildByName(MyTransform, "Weapon");
			GameObject newObj 					= (GameObject)Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/SHIELD"));

			shield 								= newObj.GetComponent<WeaponBase>();
			
			newObj.transform.parent				= myWeapon;
			newObj.transform.localPosition			= Vector3.zero;
			
			shield.Init(this, WeaponType.SHIELD);
		}

		if (!shield.gameObject.activeSelf) {
			shield.gameObject.SetActive(true);
		}

		// CurrentWeapon becomes the shield again even if a gun was drawn earlier, while hpShield
		// is restored only by Init.
		CurrentWeapon							= shield;
	}
	
	public override void OnCollisionEnter(Collision coll) {
		base.OnCollisionEnter(coll);
	}

	IEnumerator IEDie() {

		// The death sequence lasts about 1.4 s: a fade, two tilt steps, a full freeze, then
		// removal through CharacterManager.
		TweenAlphaBody.enabled = true;
		HpBar.gameObject.SetActive(false);

		AvatarSprite.SetSprite("E_die");

		// Releasing z rotation lets iTween tip the body over.
		MyRigidbody.constraints 					= RigidbodyConstraints.FreezePositionZ |
													  RigidbodyConstraints.FreezeRotationX |
													  RigidbodyConstraints.FreezeRotationY;

		// Tilts to -80 degrees when the enemy is right of the target and +80 otherwise, then to
		// ±90 after 0.2 s.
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

	void InitSecondWeapon () {
		// The gun phase fires every 0.5 to 2 seconds instead of every 1 to 3.
		MinTimeAttack 								= 0.5f;
		MaxTimeAttack 								= 2;

		Transform myWeapon 							= Utilizer.FindChildByName(MyTransform, "Weapon");
		GameObject newObj;

		// The integer Random.Range excludes its upper bound, so pistol, machine gun and shotgun
		// each come up one time in three.
		switch (Random.Range(0, 3)) {
			case 0:
				newObj 								= (GameObject)Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/Pistol"));
				CurrentWeapon 						= newObj.GetComponent<WeaponBase>();

				newObj.transform.parent				= myWeapon;
				newObj.transform.localPosition		= Vector2.zero;

				CurrentWeapon.Init(this, WeaponType.PISTOL);
				break;
			case 1:
				newObj								= (GameObject)Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/MachineGun"));
				CurrentWeapon 						= newObj.GetComponent<WeaponBase>();
				
				newObj.transform.parent				= myWeapon;
				newObj.transform.localPosition		= Vector2.zero;
				
				CurrentWeapon.Init(this, WeaponType.MACHINEGUN);
				break;
			case 2:
				newObj								= (GameObject)Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/ShotGun"));
				CurrentWeapon 						= newObj.GetComponent<WeaponBase>();
				
				newObj.transform.parent				= myWeapon;
				newObj.transform.localPosition		= Vector2.zero;
				
				CurrentWeapon.Init(this, WeaponType.SHOTGUN);
				break;
			default:
				newObj 								= (GameObject)Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/Pistol"));
				CurrentWeapon 						= newObj.GetComponent<WeaponBase>();

				newObj.transform.parent				= myWeapon;
				newObj.transform.localPosition		= Vector2.zero;
				
				CurrentWeapon.Init(this, WeaponType.PISTOL);				
				break;
		}

		CurrentWeapon.ChangeWeapon();
	}
}
