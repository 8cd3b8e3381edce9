/*
 * A flying enemy that hovers beside its target, moving by rigidbody velocity toward a horizontal
 * point re-chosen every 3 seconds, and shoots when stopped. MoveByAI sets velocity, tilt and
 * RUN_FORWARD/IDLE. Attack fires only when x velocity is exactly zero: it aims the child bullet
 * object and stops the robot. AttackTimeOut clears the attacking flag half a second later. On
 * death it shakes in place for a second, explodes, hurts the player if within 10 units, and is
 * deleted.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class FlyRobotEnemy : BaseEnemy
{
	private float targetX;
	/// <summary>
	/// Seconds left before MoveByAI picks a new targetX. Zero in Init picks one on the first call.
	/// </summary>
	private float timeChagePosition;
	private bool attacking;
	/// <summary>
	/// This transform is rotated toward the target and its first child is shown when firing.
	/// </summary>
	public Transform bullet;
	public tk2dSprite spr;
	
	public FlyRobotEnemy()
	{
	}
	
	public override void Init(params object[] inputs)
	{
		base.Init(inputs);
		
		CurrentEnemyType = EnemyType.FLYINGROBOT_EMENY;
		CurrentActionType = ActionType.RUN_FORWARD;
		
		DistanceToTarget = Random.Range(20f, 40f);
		MinTimeAttack = 1.5f;
		MaxTimeAttack = 3f;
		TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
		
		Speed = 1000;
		OrgSpeed = Speed;
		MaxHP = 150f;
		CurrentHp = MaxHP;
		Defence = 100;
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
			// Only the sprite's scale is flipped, so the body transform and its children keep
			// their orientation.
			this.spr.scale = new Vector3(1, 1, 1);
			
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != 1) {
					HpBar.localScale = new Vector2 (1, HpBar.localScale.y);
				}
				HpBar.eulerAngles = Vector3.zero;
			}
		} else {
			this.spr.scale = new Vector3(-1, 1, 1);
			
			if (HpBar.gameObject.activeSelf) {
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

        Vector3 screenPos = GameManager.Instance.gameCamera.WorldToScreenPoint(MyTransform.position);
        if (screenPos.x > 0 && screenPos.x < Screen.width && CurrentActionType != ActionType.DIED)
    {
            AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.FLYINGROBOT_EMENY, ActionType.RUN_FORWARD);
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
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget) 
			return;
		// Exact zero x velocity occurs when MoveByAI's arrived branch has stopped the robot, so
		// shots only start while hovering in place.
		if (ElapsedTimeToNextShoot > TimeToNextShoot && rigidbody.velocity.x == 0)
		{
			ElapsedTimeToNextShoot = 0;
			Vector3 posTarget = TargetTransform.position;
			posTarget = new Vector3(posTarget.x, Random.Range(posTarget.y - 2f, posTarget.y + 2f));
			// The bullet object's z rotation is set from GetDegree toward a target point jittered
			// ±2 in y, then its first child is enabled.
			float angleBullet = FlyRobotEnemy.GetDegree(bullet.position, posTarget);
			bullet.eulerAngles = Vector3.forward * angleBullet;
			bullet.GetChild(0).gameObject.SetActive(true);
			CurrentActionType = ActionType.IDLE;
			attacking = true;
			// Zeroing velocity and setting IDLE holds the robot still; attacking stays true for
			// 0.5 s until AttackTimeOut.
			MyRigidbody.velocity = Vector3.zero;
			Invoke("AttackTimeOut", 0.5f);
			TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
            AudioManager.Instance.PlayWeaponAttackSound(WeaponType.FLYINGROBOT_SHOT);
		} 
		else {
			ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}
	
	public static float GetDegree (Vector3 from, Vector3 to)
	{
		Vector3 direction = to-from;
		Vector2 hitVect = new Vector2(direction.x, direction.y);
		
		float angle = Mathf.Atan2(-hitVect.y, hitVect.x);
		if (angle < 0) angle += 2*Mathf.PI;
		
		return (360 - angle*Mathf.Rad2Deg);
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		// No hit animation here: hits only lower HP, update the bar and may set DIED, which runs
		// Died.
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
		attacking = false;
	}
	
	public override void MoveByAI()
	{
		if ((IsHit && attacking) || CurrentActionType == ActionType.FREEZE) 
			return;
		timeChagePosition -= Time.deltaTime;
		if (timeChagePosition <= 0) 
		{
			// Random.Range(−19, 19) uses the int overload, giving offsets −19..18. An offset
			// strictly inside (−10, 0) or (0, 10) snaps to −7 or +7: with the target at 50 and a
			// roll of 4, targetX becomes 57. A roll of 0 leaves it on the target's x.
			timeChagePosition = 3;
			targetX = Random.Range(-19, 19) + TargetTransform.position.x;
			float offset = targetX - TargetTransform.position.x;
			if (offset < 0 && offset > -10) {
				targetX = TargetTransform.position.x - 7f;
			} else if (offset > 0 && offset < 10) {
				targetX = TargetTransform.position.x + 7f;
			}
		}

		// Within 1 unit of targetX counts as arrived.
		if (Mathf.Abs(targetX - MyTransform.position.x) > 1) 
		{
			if (MyTransform.position.x > targetX) 
			{
				// Horizontal speed is fixedDeltaTime × Speed, with vertical velocity kept.
				MyRigidbody.velocity = new Vector3(-1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
			}
			else 
			{
				MyRigidbody.velocity = new Vector3(1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
			}
			CurrentActionType = ActionType.RUN_FORWARD;
			// The tilt is −vx/2 degrees. With fixedDeltaTime 0.02 and Speed 1000, vx = 20 gives a
			// −10° lean toward the direction of travel.
			MyTransform.localEulerAngles = new Vector3(0, 0, -rigidbody.velocity.x / 2f);
		} else {
			CurrentActionType = ActionType.IDLE;
			// Stopping fully here is what allows Attack's zero-velocity check to pass.
			MyRigidbody.velocity = Vector3.zero;
			MyTransform.localEulerAngles = Vector3.zero;
		}
	}

	public override void Died ()
	{
		base.Died();
		StartCoroutine(IEDie());
	}

	public override void KeepPosition ()
	{
		if (CurrentActionType != ActionType.DIED) {
			base.KeepPosition ();
		}
	}

	IEnumerator IEDie()
	{
        AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.FLYINGROBOT_EMENY, ActionType.DIED);
        MyTransform.localEulerAngles = Vector3.zero;
		HpBar.gameObject.SetActive(false);
		CurrentAnimator.Stop();
		// Ten random points within ±0.5 of the current position form a one-second shaking path.
		// FreezeAll keeps physics from moving the body meanwhile.
		var paths = new Vector3[10];
		for (int i = 0; i < paths.Length; i++) 
		{
			paths[i] = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0) + transform.position;
		}
		var move = iTween.Hash("time", 1f, "path", paths);
		iTween.MoveTo (gameObject, move);
		MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		// The effect is spawned unparented, 1.3 units above the robot.
		Transform effect = PoolManager.Pools["Effect"].Spawn("ElectricPlayer");
		effect.position = transform.position + Vector3.up * 1.3f;
		yield return new WaitForSeconds(1f);
        Object.Instantiate(MyPrefabManager.GetCommonPrefabPath("ExplosionBig"), transform.position, Quaternion.identity);
		float distance = Vector3.Distance(transform.position, CharacterManager.Instance.player.transform.position);
        // The explosion hurts the player only within 10 units.
        if (distance < 10)
        {
            float damage = 300f;
            // Damage is (300/2 − player Defence/4)/10. Defence 100 gives (150 − 25)/10 = 12.5, and
            // Defence above 600 would go negative, so it is clamped to 0.
            damage = (damage / 2 - CharacterManager.Instance.player.Defence / 4) / 10;
            if (damage < 0) damage = 0;
            // The robot's local position is passed as the contact point.
            CharacterManager.Instance.player.GetShootAtContact(damage, transform.localPosition);
        }
        CharacterManager.Instance.DeleteEnemy(this);
        AudioManager.Instance.PlayExplodeSound(WeaponType.GRENADE);
	}
}
