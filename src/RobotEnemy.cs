/*
 * Controls a robot enemy that advances slowly and stops inside a random range. It then attacks on
 * a 2–4 s timer: a hammer hit when closer than MinDistanceCanAttack, and a delayed laser shot
 * otherwise. Init looks up the "Chain" animator and "Electric" child and loads the laser-effect
 * prefab. InitWeapon finds the laser and hammer among existing children instead of instantiating
 * them. The CurrentActionType setter freezes the rigidbody and stops the chain when idle, and
 * frees movement and plays "Move" when running. Damage only lowers HP and clips the bar, and at
 * zero DIED leads through the setter to IEDie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Robot enemy with laser gun and hammer
/// </summary>
public class RobotEnemy : BaseEnemy {
	
	public Transform centerOfMass;
	/// <summary>
	/// Started and stopped by the state setter, and hidden by IEDie.
	/// </summary>
	private tk2dSpriteAnimator chainAnimator;
	/// <summary>
	/// Shown only during the IEDie sequence.
	/// </summary>
	private GameObject electric;
	private RobotHammer robotHamer;
	
	/// <summary>
	/// A fresh instance of this prefab is created for each laser shot.
	/// </summary>
	private GameObject shootLaserEffect;
	
	public override void Init (params object[] inputs)
	{
		base.Init(inputs);
		// Init param
		
		chainAnimator = Utilizer.FindChildByName(MyTransform, "Chain").GetComponent<tk2dSpriteAnimator>();
		electric = Utilizer.FindChildByName(MyTransform, "Electric").gameObject;
		shootLaserEffect = MyPrefabManager.GetCommonPrefabPath("ShootLaserEffect") as GameObject;
		
		CurrentEnemyType = EnemyType.ROBOT_ENEMY;
		CurrentActionType = ActionType.RUN_FORWARD;

		// The range is 20–40 and the hammer distance 15 lies inside it. At a distance under 15 the
		// robot swings the hammer, and from 15 up to the range it fires the laser.
		DistanceToTarget = Random.Range(20f, 40f);
		MinTimeAttack = 2; MaxTimeAttack = 4;
		TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
		Speed = 300;
		OrgSpeed = Speed;
		CurrentHp = MaxHP = 220;
		Defence = 130;
		MinDistanceCanAttack = 15;
		Diffusion = false;
		Money = 50;

		// Init position
		transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 75, GameManager.Instance.gameCamera.transform.localPosition.y + 10, transform.localPosition.z);

		// Init level
		int distancePlayerCanRun = (int) inputs[0];
		Level = AppearanceEnemy.GetEnemyLevelByDistance(distancePlayerCanRun);
		
		// centerOfMass is dereferenced here, so it must be assigned before Init runs or a
		// NullReferenceException is thrown.
		MyRigidbody.centerOfMass = centerOfMass.localPosition;
		
		IsInited = true;
	}
	
	public override void Reset ()
	{
		base.Reset();
		// Z rotation stays free, so the robot's body can tilt, which DoUpdate compensates for on
		// the health bar.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		rigidbody.drag = 10;
		AvatarSprite.SetSprite("robot_body");
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate();
		
		// Reverse Body
        if (MyTransform.position.x > TargetTransform.position.x)
        {
            MyTransform.localScale = new Vector3(1, MyTransform.localScale.y,
                                                    MyTransform.localScale.z);
			if (HpBar.gameObject.activeSelf)
			{
				if (HpBar.localScale.x != 1)
				{
					HpBar.localScale = new Vector2(1, HpBar.localScale.y);
				}
				// While facing right, the bar's rotation is zeroed on every update so it stays
				// level however the body tilts.
				HpBar.eulerAngles = Vector3.zero;
			}
        }
        else
        {
            MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y,
                                                    MyTransform.localScale.z);
			
			if (HpBar.gameObject.activeSelf)
			{				
				// Optimize rotate on Mobile
				if (HpBar.localScale.x == 1) {
					// On the first update after turning left the bar's scale is still 1, so it is
					// rotated by twice the body angles. After that it is rotated only by the
					// change since PreviousEulerAngles, for example 4° when the body goes from 6°
					// to 10°.
					HpBar.Rotate(MyTransform.eulerAngles * 2f, Space.World);
				} else {
					HpBar.Rotate(MyTransform.eulerAngles - PreviousEulerAngles, Space.World);
				}
				
				if (HpBar.localScale.x != -1) {					
					HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
				}
				
				// Stored after rotating so the next update's delta is measured from this angle.
				PreviousEulerAngles =  MyTransform.eulerAngles;
			}
        }

		
		Vector3 pos = GameManager.Instance.gameCamera.WorldToScreenPoint(MyTransform.position);
		// The sound request is made only while the robot's screen-pixel x lies inside the screen.
		if (pos.x > 0 && pos.x < Screen.width)
		{
			AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.ROBOT_ENEMY, CurrentActionType);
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
		
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget) {
			return;
		}
		
		if (ElapsedTimeToNextShoot > TimeToNextShoot)
		{
			ElapsedTimeToNextShoot = 0;
			
			if (Vector2.Distance(MyTransform.position, TargetTransform.position) < MinDistanceCanAttack)
			{
				// The hammer path redraws the delay at once, while the laser path redraws it only
				// after its charge delay.
				robotHamer.Hit(TargetTransform.GetComponent<CharacterEntity>());
				TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
			} 
			else
			{
				StartCoroutine(ShootLaser());
			}
		}
		else
		{
			ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// The aim point is captured before the 0.3 s charge, so movement of the target during the
	/// charge is not followed. If the robot dies meanwhile, no bullet fires and the delay is not
	/// redrawn.
	/// </summary>
	IEnumerator ShootLaser ()
	{
				// Death is checked before the charge effect and again after it.
				if (CurrentActionType == ActionType.DIED) yield break;
		
				Vector3 playerPos = TargetTransform.position;
				playerPos = new Vector2(playerPos.x , Random.Range(playerPos.y - 2f, playerPos.y + 2f)); 
		
				GameObject effect = Instantiate (shootLaserEffect) as GameObject;
				effect.transform.parent = CurrentWeapon.transform;
				// The effect sits at the weapon's origin.
				effect.transform.localPosition = Vector2.zero;
				effect.SetActive(true);
		
				yield return new WaitForSeconds (0.3f);
				if (CurrentActionType == ActionType.DIED) yield break;
		
				CurrentWeapon.CreateBullet (playerPos);
		
				TimeToNextShoot = Random.Range (MinTimeAttack, MaxTimeAttack);
	}
	
	public override void Died ()
	{
		base.Died();
		
		StartCoroutine(IEDie());
	}
	
	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		
		// Unlike the other enemies there is no hit animation or IDLE switch, so damage applies
		// immediately.
		if (CurrentActionType == ActionType.DIED) return;
		
		CurrentHp -= damage;
		
		HpBar.gameObject.SetActive(true);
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
						// FreezeAll holds the robot completely still while idle. RUN_FORWARD
						// releases position again, except Z.
						MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		                chainAnimator.Stop();
		                break;
		
		            case ActionType.RUN_FORWARD:
						MyRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		                chainAnimator.Play("Move");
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
		if (CurrentDistanceToTarget <= DistanceToTarget) 
		{
			CurrentActionType = ActionType.IDLE;
		}
	}
	
	public override void InitWeapon()
	{
		// The base version runs first, then the laser and hammer are found only when not already
		// set.
		base.InitWeapon();
		if (CurrentWeapon == null) {
			CurrentWeapon = Utilizer.FindChildByName(MyTransform, "RobotLaser").GetComponent<WeaponBase>();
			CurrentWeapon.Init(this, WeaponType.ROBOT_LASER);
			
		}
		
		// HAMMER
		if(robotHamer == null)
		{
			robotHamer = Utilizer.FindChildByName(MyTransform, "RobotHammer").GetComponent<RobotHammer>();
			robotHamer.Init(this, WeaponType.ROBOT_HAMMER);
		}
		else 
		{
			// On re-initialisation the existing hammer is reset rather than looked up again.
			robotHamer.Reset();
		}
	}
	
	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
	}
	
	/// <summary>
	/// Shows the electric effect and fades the body. It hides the bar and the Chain, Face and Hand
	/// children, plays "Die", and locks X position. After 1.5 s it hides the effect and deletes the
	/// enemy.
	/// </summary>
	IEnumerator IEDie ()
	{
		electric.SetActive(true);
		TweenAlphaBody.enabled = true;
		HpBar.gameObject.SetActive(false);
		Utilizer.FindChildByName(MyTransform, "Chain").gameObject.SetActive(false);
		Utilizer.FindChildByName(MyTransform, "Face").gameObject.SetActive(false);
		Utilizer.FindChildByName(MyTransform, "Hand").gameObject.SetActive(false);
		CurrentAnimator.Play("Die");
		MyRigidbody.constraints =  RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX;
		
		 yield return new WaitForSeconds(1.5f);
		electric.SetActive(false);
		CharacterManager.Instance.DeleteEnemy(this);
	}
}
