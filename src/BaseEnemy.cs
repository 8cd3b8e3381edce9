/*
 * Runs the shared behaviour of enemy characters. Init sets up the health bar, the random stop
 * distances and the weapon, then calls Reset. Each update, DoUpdate attacks while the enemy is on
 * screen, removes enemies left far behind, and sets ForceStop when an obstruction is near.
 * MoveByAI reads ForceStop to back off and walks toward the nearest target. The Level and
 * CurrentActionType setters scale stats and pay out coins on death.
 */
using UnityEngine;

public class BaseEnemy : CharacterEntity {

	private tk2dClippedSprite hpBarContent;

	public tk2dClippedSprite HpBarContent {
		get {
			return hpBarContent;
		}
	}

	private Transform hpBar;

	public Transform HpBar {
		get {
			return hpBar;
		}
	}

	private TweenAlphaTk2d tweenAlphaBody;
	private GameObject coinPrefab;
	private float lastDistanceToTarget;
	private RaycastHit[] hitInfoDown;
	private RaycastHit[] hitInfoUp;
	private BetterList<Transform> listObstructions;

	private Transform targetTransform;

	/// <summary>
	/// Chosen lazily: starts with the player, then takes any non-null hostage that is closer in 2D
	/// distance. The choice is cached while the reference stays non-null.
	/// </summary>
	public Transform TargetTransform {
		get {
			if (targetTransform == null) {
				BetterList<CharacterEntity> listHostage = CharacterManager.Instance.ListHostage;
				targetTransform = CharacterManager.Instance.player.transform;
				for (int i = 0; i < listHostage.size; i++) {
					if (listHostage [i] != null) {
						if (Vector2.Distance (MyTransform.position, targetTransform.position) > Vector2.Distance (MyTransform.position, listHostage [i].transform.position)) {
							targetTransform = listHostage [i].transform;

						}

					}

				}
			}
			return targetTransform;
		}
	}

	private float timeToNextShoot;

	public float TimeToNextShoot {
		get {
			return timeToNextShoot;
		}
		set {
			timeToNextShoot = value;
		}
	}

	private float elapsedTimeToNextShoot;

	public float ElapsedTimeToNextShoot {
		get {
			return elapsedTimeToNextShoot;
		}
		set {
			elapsedTimeToNextShoot = value;
		}
	}

	private bool forceFollowPlayer = false;

	public bool ForceFollowPlayer {
		get {
			return forceFollowPlayer;
		}
		set {
			forceFollowPlayer = value;
		}
	}
	private bool forceAttack = false;

	public bool ForceAttack {
		get {
			return forceAttack;
		}
		set {
			forceAttack = value;
		}
	}
	private float minDistanceCanAttack;

	public float MinDistanceCanAttack {
		get {
			return minDistanceCanAttack;
		}

		set {
			minDistanceCanAttack = value;
		}
	}

	//===============================================================    

	public virtual void MoveByAI ()
	{
		// While a hit animation plays, no movement happens; HitCompleteDelegate clears IsHit to
		// let AI movement resume.
		if (IsHit) {
			return;
		}

		if (CurrentActionType == ActionType.FREEZE) {
			return;
		}

		// The wait flag makes the extra stop distance apply once per stop and be removed once when
		// ForceStop clears. For example, with DistanceToTarget 30 and minDistanceToObstruction 50,
		// the enemy holds back at 80 while blocked, then returns to 30.
		if (ForceStop) {
			if (!wait) {
				DistanceToTarget += minDistanceToObstruction;
				wait = true;
			}
		} else if (wait) {
			DistanceToTarget -= minDistanceToObstruction;
			wait = false;
		}

		CurrentDistanceToTarget = Vector3.Distance (MyTransform.position, TargetTransform.position);
		// Only horizontal velocity is set; the current vertical velocity is kept so gravity still
		// acts. Bow, rocket and sniper enemies only ever move left.
		if (CurrentDistanceToTarget > DistanceToTarget) {
			if (MyTransform.position.x > TargetTransform.position.x) {
				MyRigidbody.velocity = new Vector3 (-1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
				CurrentActionType = ActionType.RUN_FORWARD;
			}
			else if (CurrentEnemyType != EnemyType.BOW_ENEMY
			         && CurrentEnemyType != EnemyType.ROCKET_ENEMY
					 && CurrentEnemyType != EnemyType.SNIPER_ENEMY) {
				MyRigidbody.velocity = new Vector3 (1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
				CurrentActionType = ActionType.RUN_FORWARD;
			}
		}
	}

	public virtual void Reset ()
	{
		// Removes any constraints set earlier and restarts the body fade, so a reused enemy comes
		// back visible and free to move.
		rigidbody.constraints = RigidbodyConstraints.None;
		TweenAlphaBody.ResetToBeginning ();
		TweenAlphaBody.enabled = false;
		if (CurrentWeapon != null)
			CurrentWeapon.gameObject.SetActive (true);
		IsHit = false;
		if (CurrentWeapon != null) {
			CurrentWeapon.Reset ();
		}

	}

	/// <summary>
	/// Empty hook that Init calls before touching CurrentWeapon, so subclasses can create their
	/// weapon there.
	/// </summary>
	public virtual void InitWeapon ()
	{

	}

	private float minDistanceToObstruction;

	public float MinDistanceToObstruction {
		get {
			return minDistanceToObstruction;
		}
		set {
			minDistanceToObstruction = value;
		}
	}

	private bool wait;

	public bool Wait {
		get {
			return wait;
		}

		set {
			wait = value;
		}
	}

	public override void Init (params object[] inputs)
	{
		base.Init (inputs);
		CurrentCharacterType = CharacterType.ENEMY;
		if (hpBar == null) {
			// Child lookups run only once, so repeated Init calls on a reused enemy keep the
			// cached references.
			hpBar = Utilizer.FindChildByName (MyTransform, "HpBar");
		}

		if (hpBarContent == null) {
			hpBarContent = Utilizer.FindChildByName (hpBar, "Hp").GetComponent<tk2dClippedSprite> ();
		}
		if (tweenAlphaBody == null) {
			tweenAlphaBody = GetComponent<TweenAlphaTk2d> ();
		}

		if (coinPrefab == null) {
			coinPrefab = MyPrefabManager.GetCommonPrefabPath ("Coin") as GameObject;
		}

		hpBar.gameObject.SetActive (false);
		forceFollowPlayer = false;
		// Random per spawn, so enemies stop at different distances: 20 to 80 extra units when
		// blocked, and obstruction detection starts 5 to 15 units away.
		minDistanceToObstruction = Random.Range (20f, 80f);
		wait = false;
		distanceToObstruction = Random.Range (5f, 15f);

		InitWeapon ();

		if (CurrentWeapon != null && CurrentWeapon.CurrentAnimator != null) {
			CurrentWeapon.CurrentAnimator.transform.localEulerAngles = Vector3.zero;
		}

		// Keeps a reference to the map's shared list, so obstructions added or removed later are
		// seen without re-init.
		listObstructions = MapManager.Instance.ListObstructions;
		// An optional second input is the parent transform to attach the enemy to.
		if (inputs.Length > 1) {
			Transform parent = (Transform)inputs [1];
			this.transform.parent = parent;
		}
		Reset ();
	}

	private Vector3 previousEulerAngles;

	public Vector3 PreviousEulerAngles {
		get {
			return previousEulerAngles;
		}
		set {
			previousEulerAngles = value;
		}
	}

	private float distanceToObstruction;

	public override void DoUpdate ()
	{
		base.DoUpdate ();
		if (!CurrentActionType.Equals (ActionType.DIED) && !CurrentActionType.Equals (ActionType.FREEZE)) {
			Vector3 screenPos = GameManager.Instance.gameCamera.WorldToScreenPoint (MyTransform.position);
			
			// Only horizontal screen position counts. On screen, the stand-off distance goes back
			// to the first value ever assigned, then the enemy attacks.
			if (screenPos.x > 0 && screenPos.x < Screen.width) {
				if (disToTarget != lastDistanceToTarget) {
					disToTarget = lastDistanceToTarget;
				}
				
				Attack ();
			} else {   
				// While off the left edge, the stand-off distance shrinks by 0.1 each update down
				// to about 10, pulling the enemy closer until it comes into view.
				if (screenPos.x <= 0 && DistanceToTarget > 10) {
					DistanceToTarget -= 0.1f;
				}
			}
		}

		// Enemies more than 75 units left of their target are deleted.
		if (MyTransform.position.x < TargetTransform.position.x - 75f) {
			CharacterManager.Instance.DeleteEnemy (this);
		}
		DetectObstruction ();
	}

	/// <summary>
	/// Sets ForceStop when an obstruction lies in the direction of travel within
	/// distanceToObstruction, otherwise clears it. Example: the enemy is at x=100, a barrel at x=92
	/// and the distance is 10; the gap of 8 is below 10 and the barrel is to the left, so the enemy
	/// stops. Only motobike enemies heading left to right look to the right.
	/// </summary>
	void DetectObstruction ()
	{
		if (CurrentEnemyType == EnemyType.MOTOBIKE_ENEMY) {
			if ((this as MotobikeEnemy).RightToLeftDirection) {
				foreach (Transform element in listObstructions) {
					if (distanceToObstruction > (transform.position.x - element.position.x)) {
						if (transform.position.x > element.position.x) {
							ForceStop = true;
							return;
						}
					}
				}
			} else {
				foreach (Transform element in listObstructions) {
					if (distanceToObstruction > (element.position.x - transform.position.x)) {
						if (transform.position.x < element.position.x) {
							ForceStop = true;
							return;
						}
					}
				}
			}
		} else {
			foreach (Transform element in listObstructions) {
				if (distanceToObstruction > (transform.position.x - element.position.x)) {
					if (transform.position.x > element.position.x) {
						ForceStop = true;
						return;
					}
				}
			}
		}
		ForceStop = false;
	}

	private int money;

	public int Money {
		get {
			return money;
		}
		set {
			money = value;
		}
	}

	private float disToTarget;

	public float DistanceToTarget {
		get {
			return disToTarget;
		}
		set {
			disToTarget = value;
			// Records the first assigned value (or the first after zeros) as the baseline that
			// DoUpdate restores on screen.
			if (lastDistanceToTarget == 0) {
				lastDistanceToTarget = value;
			}
		}
	}

	private float disForEscape;

	public float DistanceForEscape {
		get {
			return disForEscape;
		}
		set {
			disForEscape = value;
		}
	}

	public float MinTimeAttack {
		get;
		set;
	}

	public float MaxTimeAttack {
		get;
		set;
	}

	public float CurrentDistanceToTarget {
		get;
		set;
	}

	private EnemyType enemyType;

	public EnemyType CurrentEnemyType {
		get {
			return enemyType;
		}
		set {
			enemyType = value;
		}
	}

	public override int Level {
		get {
			return base.Level;
		}
		set {
			base.Level = value;
			// Each level above 1 adds 50% HP, 10% defence and 12.5% faster attack timing. For
			// example, level 3 doubles MaxHP and multiplies defence by 1.2. Money uses integer
			// division, so it only rises from level 11, where it doubles. From level 9 on, the
			// shot timers would reach zero or below and are clamped to 0.
			MaxHP += (value - 1) / 2f * MaxHP;
			CurrentHp = MaxHP;
			Defence += (value - 1) / 10f * Defence;
			Money += ((value - 1) / 10) * Money;
			TimeToNextShoot -= (value - 1) / 8f * TimeToNextShoot;
			MinTimeAttack -= (value - 1) / 8f * MinTimeAttack;
			MaxTimeAttack -= (value - 1) / 8f * MaxTimeAttack;
			if (TimeToNextShoot < 0)
				TimeToNextShoot = 0;
			if (MinTimeAttack < 0)
				MinTimeAttack = 0;
			if (MaxTimeAttack < 0)
				MaxTimeAttack = 0;
		}
	}

	public override ActionType CurrentActionType {
		get {
			return base.CurrentActionType;
		}
		set {
			base.CurrentActionType = value;
			if (base.CurrentActionType.Equals (ActionType.DIED)) {
				// Random.Range with ints excludes the upper bound, so money moves by -20% to +19%.
				// With Money 50 and a roll of 10, it becomes 50 + 500/100 = 55. A headshot then
				// doubles it, and fever time drops a second coin of the same value.
				Money += Money * Random.Range (-20, 20) / 100;
				if (IsHeadShot) {
					Money *= 2;
				}
				
				CreateCoin (Money);
				
				if (CharacterManager.Instance.player.IsFeverTime) {
					CreateCoin (Money);
				}
				
				GameManager.Instance.CountEnemyKilled++;
			}
		}
	}

	public TweenAlphaTk2d TweenAlphaBody {
		get {
			return tweenAlphaBody;
		}
	}

	void CreateCoin (int money)
	{
		GameObject xu = Instantiate (coinPrefab) as GameObject;
		xu.transform.position = MyTransform.position;
		
		xu.GetComponent<CoinEntity> ().Money = money;
		xu.SetActive (true);
	}

	public override void OnCollisionEnter (Collision coll)
	{
		base.OnCollisionEnter (coll);
		// Touching a MeshPiece makes the enemy follow the player. After that, hitting a fence, oil
		// or tower only idles it instead of deleting it.
		if (!forceFollowPlayer && coll.transform.name.Equals ("MeshPiece")) {
			forceFollowPlayer = true;
		} else if (coll.gameObject.name.Equals ("Fence") || coll.gameObject.name.Equals ("Oil") || coll.gameObject.name.Equals ("Tower")) {
			if (!forceFollowPlayer) {
				CharacterManager.Instance.DeleteEnemy (this);
			} else {
				CurrentActionType = ActionType.IDLE;
			}
		}
	}

	/// <summary>
	/// Clears its own completion callback so it runs once per hit animation.
	/// </summary>
	public void HitCompleteDelegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		CurrentAnimator.AnimationCompleted = null;
		IsHit = false;
	}
}    // end class BaseEnemy
