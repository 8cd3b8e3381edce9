/*
 * A flying enemy that glides between random points in the upper half of the screen and, while idle
 * between glides, turns its gun toward the target and fires a laser bullet a second later.
 * MoveByAI starts an iTween move every 3–5 seconds and marks it RUN_FORWARD; OnMoveDone returns it
 * to IDLE, and Attack only begins a shot in IDLE. AttackTimeOut then spawns the bullet from
 * BulletAsset and registers it with BulletManager. Its flight sound is requested every update
 * while it is horizontally on screen and alive. On death it falls with an electric effect for a
 * second, explodes, and is removed through CharacterManager.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class DroneEnemy : BaseEnemy
{
    /// <summary>
    /// Loaded in Init from the common prefab path and cast with as GameObject. AttackTimeOut
    /// instantiates it once per shot.
    /// </summary>
    private Object BulletAsset;

	public Transform gun;
	private float targetX;
	private float targetY;
	/// <summary>
	/// Countdown in seconds until MoveByAI picks a new destination. Zero in Init makes the first
	/// call choose one at once.
	/// </summary>
	private float timeChagePosition;
	/// <summary>
	/// True from the start of a shot until AttackTimeOut. While also hit, it stops MoveByAI from
	/// choosing new points.
	/// </summary>
	private bool attacking;
	/// <summary>
	/// bulletPoint is the bullet's spawn position and is passed to the bullet; bulletPointEnd
	/// supplies the 2D end point.
	/// </summary>
	public Transform bulletPoint;
	public Transform bulletPointEnd;
	public tk2dSprite spr;
	
	public DroneEnemy()
	{
	}
	
	public override void Init(params object[] inputs)
	{
		base.Init(inputs);
		
		CurrentEnemyType = EnemyType.DRONE_ENEMY;
		CurrentActionType = ActionType.RUN_FORWARD;
		
		DistanceToTarget = 50;
		MinTimeAttack = 1.5f;
		MaxTimeAttack = 3f;
		TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
		
		Speed = 1500;
		OrgSpeed = Speed;
		MaxHP = 100f;
		CurrentHp = MaxHP;
		Defence = 30;
		MinDistanceCanAttack = 10f;
		Diffusion = false;
		Money = 30;
		transform.localPosition = new Vector3 (GameManager.Instance.gameCamera.transform.localPosition.x + 75, 
		                                       GameManager.Instance.gameCamera.transform.localPosition.y + 10, 
		                                       transform.localPosition.z);
		
		int distance = (int)inputs[0];
		Level = AppearanceEnemy.GetEnemyLevelByDistance(distance);
		IsInited = true;
		timeChagePosition = 0;
		attacking = false;
		// With this forced on, DoUpdate runs MoveByAI from the first frame.
		ForceFollowPlayer = true;

        BulletAsset = MyPrefabManager.GetCommonPrefabPath("LaserBulletSmall") as GameObject;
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
		if (MyTransform.position.x > TargetTransform.position.x) {
			// Unlike the scale-preserving flip elsewhere, this resets the whole scale to ±1 on
			// every axis.
			MyTransform.localScale = new Vector3(1, 1, 1);
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != 1) {
					HpBar.localScale = new Vector2 (1, HpBar.localScale.y);
				}
				HpBar.eulerAngles = Vector3.zero;
			}
		} else {
			MyTransform.localScale = new Vector3(-1, 1, 1);
			if (HpBar.gameObject.activeSelf) {
				// When the bar is first flipped, it is rotated by twice the body's Euler angles.
				// While it stays flipped, it only gets the change since the previous frame, stored
				// in PreviousEulerAngles. The right-side branch instead zeroes its rotation.
				if (HpBar.localScale.x == 1) {
					HpBar.Rotate(MyTransform.eulerAngles * 2, Space.World);
				} else {
					HpBar.Rotate(MyTransform.eulerAngles - PreviousEulerAngles, Space.World);
				}
				if (HpBar.localScale.x != -1) {
					HpBar.localScale = new Vector2 (-1, HpBar.localScale.y);
				}
				PreviousEulerAngles = MyTransform.eulerAngles;
			}
		}

        // The flight sound is requested on each such frame.
        Vector3 screenPos = GameManager.Instance.gameCamera.WorldToScreenPoint(MyTransform.position);
        if (screenPos.x > 0 && screenPos.x < Screen.width && CurrentActionType != ActionType.DIED)
        {
            AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.DRONE_ENEMY, ActionType.RUN_FORWARD);
        }

		switch (CurrentActionType)
		{
		case ActionType.IDLE:
		case ActionType.RUN_FORWARD:
		case ActionType.FREEZE:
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
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget) return;
		// The timer keeps counting during glides. If it has already run out, the shot starts on
		// the first idle frame after a move completes.
		if (ElapsedTimeToNextShoot > TimeToNextShoot && CurrentActionType == ActionType.IDLE)
        {
            ElapsedTimeToNextShoot = 0;
            TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
            Vector3 posTarget = TargetTransform.position;
            posTarget = new Vector3(posTarget.x, Random.Range(posTarget.y - 2f, posTarget.y + 2f));
            float angleGun = 0;
            
            // A positive x scale means the drone is right of the target. GetDegree is then shifted
            // by −180, so a target straight left (180°) gives a gun angle of 0; otherwise it is
            // shifted by +40.
            if (transform.localScale.x > 0)
            {
                angleGun = DroneEnemy.GetDegree(gun.position, posTarget) - 180;
            }
            else
            {
                angleGun = DroneEnemy.GetDegree(gun.position, posTarget) + 40;
            }
            
            iTween.RotateTo(gun.gameObject, Vector3.forward * angleGun, 0.4F);
            attacking = true;
            // The gun turns over 0.4 s, and the bullet is spawned by AttackTimeOut one second
            // after the shot starts.
            Invoke("AttackTimeOut", 1);

		} else {
			ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Angle from <paramref name="from"/> to <paramref name="to"/> in degrees, 0 to 360 counterclockwise:
	/// straight right gives 0 and straight up gives 90.
	/// </summary>
	public static float GetDegree (Vector3 from, Vector3 to)
	{
		// For a target straight left, direction (−1, 0) gives Atan2(0, −1) = π, which is 180°, and
		// 360 − 180 returns 180.
		Vector3 direction = to-from;
		Vector2 hitVect = new Vector2(direction.x, direction.y);
		
		float angle = Mathf.Atan2(-hitVect.y, hitVect.x);
		if (angle < 0) angle += 2*Mathf.PI;
		
		return (360 - angle*Mathf.Rad2Deg);
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		// The drone has no hit animation: hits only lower HP, show the bar and may trigger DIED.
		if (CurrentActionType == ActionType.DIED) return;
		CurrentHp -= damage;
		HpBar.gameObject.SetActive(true);
		HpBarContent.ClipRect = new Rect (CurrentHp/MaxHP-1f, 0, 1f, 1f);
		if (CurrentHp <= 0) {
			CurrentActionType = ActionType.DIED;
		}
	}

	public override ActionType CurrentActionType
	{
		get
		{
			return base.CurrentActionType;
		}
		set
		{
			// Only DIED has an effect here. Other states only record the new value, which MoveByAI
			// and Attack read.
			if (base.CurrentActionType != value)
			{
				base.CurrentActionType = value;
				switch (CurrentActionType)
				{
				case ActionType.IDLE:
				case ActionType.FREEZE:
					break;
				case ActionType.RUN_FORWARD:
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
	
	private void AttackTimeOut()
	{
		// A drone that died during the one-second delay spawns no bullet.
		if (CurrentActionType == ActionType.DIED) return;
		attacking = false;
        Vector2 dirAngle = bulletPoint.position - bulletPoint.right;
        GameObject objBullet = Object.Instantiate(BulletAsset) as GameObject;
        objBullet.transform.parent = CharacterManager.Instance.transform;
        // The bullet is parented under CharacterManager, so it is not tied to the drone's
        // transform, and it is placed at z −0.1.
        objBullet.transform.position = new Vector3(bulletPoint.position.x, bulletPoint.position.y, -0.1f);
        objBullet.transform.localScale = new Vector3(1, 1, 1);
        objBullet.SetActive(true);
        BulletBase bullet = objBullet.GetComponent<BulletBase>();
        // The fixed values, Diffusion, the spawn transform and the end point go to
        // BulletBase.InitData as an object array whose meaning is defined there.
        bullet.InitData(new object[] { 300, 5f, 0f, true, Diffusion, bulletPoint, new Vector2(bulletPointEnd.position.x, bulletPointEnd.position.y) });
        AudioManager.Instance.PlayWeaponAttackSound(WeaponType.DRONE_SHOT);
        if (bullet != null) BulletManager.Instance.AddBulletList(bullet);
	}
	
	public override void MoveByAI()
	{
		// Movement pauses while the drone is both hit and mid-shot, or frozen.
		if ((IsHit && attacking) || CurrentActionType == ActionType.FREEZE) return;
		timeChagePosition -= Time.deltaTime;
		if (timeChagePosition <= 0) 
		{
			timeChagePosition = Random.Range(3f, 5f);
			// The int overloads of Random.Range exclude the maximum, and Screen.height/2 is
			// integer division, so the point lies in the upper half of the screen. It is converted
			// through Camera.main with z forced to 0.
			targetX = Random.Range(0, Screen.width);
			targetY = Random.Range(Screen.height/2, Screen.height);
			Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(targetX, targetY, 0));
			target.z = 0;
            // A point within 10 units of the target is pushed to 7–17 units on the same side. With
            // the target at x = 100 and a point at 95, the new x falls in 83..93.
            float distance = target.x - TargetTransform.position.x; 
            if (distance < 0 && distance > -10)
            {
                target.x = Random.Range(TargetTransform.position.x - 17, TargetTransform.position.x - 7);
            }
            else if (distance >= 0 && distance < 10)
            {
                target.x = Random.Range(TargetTransform.position.x + 7, TargetTransform.position.x + 17);
            }
			// The duration is distance / 30, about 30 units per second, so 45 units take 1.5 s.
			// iTween calls OnMoveDone by name when the move ends.
			var move = iTween.Hash("position", target, "time", (Vector3.Distance(target, MyTransform.position) / 30f), "easetype", iTween.EaseType.easeOutCubic,
			                       "oncomplete", "OnMoveDone");
			iTween.MoveTo(gameObject, move);
			// Tilts towards the side of the new point.
			if (target.x < MyTransform.position.x)
			{
				MyTransform.localEulerAngles = new Vector3(0, 0, 10);
			}
			else if (target.x > MyTransform.position.x)
			{
				MyTransform.localEulerAngles = new Vector3(0, 0, -10);
			}
			// Staying RUN_FORWARD for the whole glide keeps Attack from starting a shot.
			CurrentActionType = ActionType.RUN_FORWARD;
		}
	}

	void OnMoveDone()
	{
		CurrentActionType = ActionType.IDLE;
		// On arrival the drone levels out over 0.3 s and loses any leftover velocity.
		iTween.RotateTo(gameObject, Vector3.zero, 0.3f);
		MyRigidbody.velocity = Vector3.zero;
	}

	public override void Died ()
	{
		StartCoroutine(IEDie());
	}

	public override void KeepPosition ()
	{
		// While dead, base.KeepPosition is skipped, so the falling body is left to physics.
		if (CurrentActionType != ActionType.DIED) 
		{
			base.KeepPosition ();
		}
	}

	IEnumerator IEDie()
	{
        AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.DRONE_ENEMY, ActionType.DIED);
		// iTween is stopped so tweens no longer drive the falling body. Gravity, a 10-unit
		// downward velocity and freed z rotation with a random 100–499 torque make it tumble.
		MyRigidbody.useGravity = true;
		iTween.Stop (gameObject);
		MyRigidbody.velocity = Vector3.up * -10;
		MyTransform.localEulerAngles = Vector3.zero;
		HpBar.gameObject.SetActive(false);
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
		rigidbody.AddTorque(0, 0, Random.Range(100, 500));
		// The pooled effect is parented to the drone for the fall, then detached after one second
		// so it outlives the deleted drone, as burnEff is.
		Transform effect = PoolManager.Pools["Effect"].Spawn("ElectricPlayer", transform);
		effect.localPosition = Vector3.zero;
		yield return new WaitForSeconds(1f);
		effect.parent = null;
        GameObject explosion = Instantiate(MyPrefabManager.GetCommonPrefabPath("ExplosionBig"), transform.position, Quaternion.identity) as GameObject;
		// The explosion is spawned at the drone's final position at half scale.
		explosion.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		float distance = Vector3.Distance(transform.position, CharacterManager.Instance.player.transform.position);
        if (burnEff != null)
        {
            burnEff.transform.parent = null;
        }
		CharacterManager.Instance.DeleteEnemy(this);
        AudioManager.Instance.PlayExplodeSound(WeaponType.GRENADE);
        // The drone's looping flight sound is stopped once the drone is removed.
        MasterAudio.StopAllOfSound("drone_fly");
    }
	
}
