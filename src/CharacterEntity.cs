using UnityEngine;
using PathologicalGames;

/// <summary>
/// Base for players, enemies and traps: holds stats, facing, burn state and hit effects. Init must
/// run before MyTransform and MyRigidbody are used.
/// </summary>
public class CharacterEntity :  MonoBehaviour
{
	private float defence;
	private float currentHp;
	private float maxHp;
	private float speed;
	private float orgSpeed;
	private int level;
	private bool diffusion;
	private Vector3 nearestIdlePosition;
	private ActionType currentActionType;
	private CharacterType currentCharacterType;
	private tk2dSpriteAnimator animator;
	protected tk2dSprite sprtAvatar;
	private GameObject bloodAsset;
	private WeaponBase mWeaponEntity;
	private BulletDirection directionEnemyAttack;
	private GameObject shootToSteelEffect;	
	private Transform myTransform;
	private bool isInited;
	private bool isHeadShot;
	private bool isBurned;
	private float burnTime = 0;
	protected GameObject burnEff;
	private bool isEnergy;
	private Rigidbody myRigidbody;	
	public bool forceStop;
	#region Properties

	/// <summary>
	/// Gets or sets a value indicating whether this instance is energy.
	/// </summary>
	/// <value><c>true</c> if this instance is energy; otherwise, <c>false</c>.</value>
	public bool IsEnergy
	{
		get
		{
			return isEnergy;
		}
		set {
			isEnergy = value;
		}
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance is head shot.
	/// </summary>
	/// <value><c>true</c> if this instance is head shot; otherwise, <c>false</c>.</value>
	public bool IsHeadShot
	{
		get
		{
			return isHeadShot;
		}
		set {
			isHeadShot = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance is force stop.
	/// </summary>
	/// <value><c>true</c> if this instance is force stop; otherwise, <c>false</c>.</value>
	public bool ForceStop
	{
		get
		{
			return forceStop;
		}
		set {
			forceStop = value;
		}
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="CharacterEntity"/> is diffusion.
	/// </summary>
	/// <value><c>true</c> if diffusion; otherwise, <c>false</c>.</value>
	public bool Diffusion {
		get {
			return diffusion;
		}
		set {
			diffusion = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the defence.
	/// </summary>
	/// <value>The defence.</value>
	public float Defence {
		get {
			return defence;
		}
		set {
			defence = value;
		}
	}
		
	/// <summary>
	/// Gets or sets the current hp.
	/// </summary>
	/// <value>The current hp.</value>
	public float CurrentHp {
		get {
			return currentHp;
		}
		set {
            // HP is capped at the max, so set MaxHP before CurrentHp. There is no lower bound, so
            // HP can go negative.
            if (value >= maxHp) {
                currentHp = maxHp;
            } else {
                currentHp = value;
            }
		}
	}

	/// <summary>
	/// Gets or sets the max HP.
	/// </summary>
	/// <value>The max HP.</value>
	public float MaxHP
	{
		get
		{
			return maxHp;
		}
		set {
			maxHp = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the speed.
	/// </summary>
	/// <value>The speed.</value>
	public float Speed {
		get {
			return speed;
		}
		set {
			speed = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the orginal speed.
	/// </summary>
	/// <value>The orginal speed.</value>
	public float OrgSpeed {
		get {
			return orgSpeed;
		}
		set {
			orgSpeed = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the level.
	/// </summary>
	/// <value>The level.</value>
	public virtual int Level {
		get {
			return level;
		}
		set {
			level = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the nearest position.
	/// </summary>
	/// <value>The nearest position.</value>
	public Vector3 NearestIdlePosition {
		get {
			return nearestIdlePosition;
		}
		set
		{
			nearestIdlePosition = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the type of the character.
	/// </summary>
	/// <value>The type of the character.</value>
	public CharacterType CurrentCharacterType {
		get {
			return currentCharacterType;
		}
		set {
			currentCharacterType = value;
		}
	}
		
	/// <summary>
	/// Gets or sets the anim sprt char.
	/// </summary>
	/// <value>The anim sprt char.</value>
	public tk2dSpriteAnimator CurrentAnimator {
		get {
			return animator;
		}
		set {
			animator = value;
		}
	}
	
	/// <summary>
	/// Gets the avatar sprite.
	/// </summary>
	/// <value>The avatar sprite.</value>
	public tk2dSprite AvatarSprite{
		get
		{
			return sprtAvatar;
		}
	}
	
	/// <summary>
	/// Gets or sets the current weapon.
	/// </summary>
	/// <value>The current weapon.</value>
	/// 
	public WeaponBase CurrentWeapon {
		get {
			return mWeaponEntity;
		}
		set {
			mWeaponEntity = value;
		}
	}
	
	/// <summary>
	/// Gets the shoot to steel effect.
	/// </summary>
	/// <value>The shoot to steel effect.</value>
	public GameObject ShootToSteelEffect {
		get {
			return shootToSteelEffect;
		}
	}
	
	/// <summary>
	/// Gets my transform.
	/// </summary>
	/// <value>My transform.</value>
	public Transform MyTransform {
		get {
			return myTransform;
		}
	}
		
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="CharacterEntity"/> is hit.
	/// </summary>
	/// <value><c>true</c> if is hit; otherwise, <c>false</c>.</value>
	public bool IsHit { get; set; }
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance is inited.
	/// </summary>
	/// <value><c>true</c> if this instance is inited; otherwise, <c>false</c>.</value>
	public bool IsInited {
		get {
			return isInited;
		}
		set {
			isInited = value;
		}
	}
	
	/// <summary>
	/// Gets my rigidbody.
	/// </summary>
	/// <value>My rigidbody.</value>
	public Rigidbody MyRigidbody {
		get {
			return myRigidbody;
		}
	}

	private FaceDirection faceDirection;
	
	/// <summary>
	/// Gets or sets the current face direction.
	/// </summary>
	/// <value>The current face direction.</value>
	public FaceDirection CurrentFaceDirection {
		get {
			return faceDirection;
		}
		set {
			// Facing is done by mirroring x scale to plus or minus 1, which drops any other x
			// scale.
			if(faceDirection != value) {
				faceDirection = value;
				if(faceDirection == FaceDirection.FACE_RIGHT) {
                    MyTransform.localScale = new Vector3(1,MyTransform.localScale.y,MyTransform.localScale.z);
				} else {
                    MyTransform.localScale = new Vector3(-1,MyTransform.localScale.y,MyTransform.localScale.z);
				}
			}
		}
	}
	
	/// <summary>
	/// Gets or sets the current physic constraints.
	/// </summary>
	/// <value>The current physic constraints.</value>
	public RigidbodyConstraints CurrentPhysicConstraints {
		get {
			return MyRigidbody.constraints;
		}
		set {
			if (MyRigidbody.constraints != value) {
				MyRigidbody.constraints = value;
			}
		}
	}
	#endregion
	
	#region Public virtual function
	/// <summary>
	/// Init the specified inputs.
	/// </summary>
	/// <param name='inputs'>
	/// Inputs.
	/// </param>
	/// 
	public virtual void Init (params object[] inputs)
	{
		if (animator == null) {
			animator = GetComponent<tk2dSpriteAnimator>();
		}
		if (sprtAvatar == null) {
			sprtAvatar = GetComponent<tk2dSprite>();
		}
		if(shootToSteelEffect == null){
			shootToSteelEffect = MyPrefabManager.GetCommonPrefabPath("ShootToSteelEffect") as GameObject;
		}
		myTransform = transform;
		myRigidbody = rigidbody;
	}
	
	/// <summary>
	/// Does the update.
	/// </summary>
	public virtual void DoUpdate()
	{
		if(!isInited)
			return;
		KeepPosition();
		// A burn mark stays open for half a second. Once the burn flag clears, the effect
		// reference is dropped as soon as the pooled effect is no longer active.
		if(!isBurned && burnEff != null){
			if(!burnEff.activeInHierarchy){
				burnEff = null;
			}
		}else if(isBurned){
			burnTime+= Time.deltaTime;
			if(burnTime > 0.5f){
				isBurned = false;
			}
		}
	}
	
	/// <summary>
	/// Keeps the position.
	/// </summary>
	public virtual void KeepPosition()
	{
		// While running or rushing, the stored x is reset to zero. Otherwise the stored x pins the
		// character in place; zero means nothing is stored yet, so the current position is stored
		// instead.
		if(CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK  || CurrentActionType == ActionType.RUSH)
		{
			NearestIdlePosition = new Vector3(0,MyTransform.position.y,MyTransform.position.z);
		}else{
			if(NearestIdlePosition.x != 0)
			{
				MyTransform.position = new Vector3(NearestIdlePosition.x,MyTransform.position.y,MyTransform.position.z);
			}else
			{
				NearestIdlePosition = MyTransform.position;
			}
		}
	}
	
	/// <summary>
	/// Gets or sets the type of the current action.
	/// </summary>
	/// <value>The type of the current action.</value>
	public virtual ActionType CurrentActionType {
		get {
			return currentActionType;
		}
		set {
			if (currentActionType != value) {
				currentActionType = value;
			}
		}
	}
	
	/// <summary>
	/// Attack this instance.
	/// </summary>
	public virtual void Attack(){}
	
	/// <summary>
	/// Died this instance.
	/// </summary>
	public virtual void Died(){
		// The burn effect is detached so it keeps playing after the character is removed.
		if(burnEff != null)
		{
			burnEff.transform.parent = null;
		}
	}
	#endregion
	
	#region Public function
	
	/// <summary>
	/// Detects the direction of attack.
	/// </summary>
	/// <param name='direction'>
	/// Direction.
	/// </param>
	public void DetectDirectionOfAttack(BulletDirection direction)
	{
		directionEnemyAttack = direction;
	}
	
	/// <summary>
	/// Gets the burned.
	/// </summary>
	public virtual void GetBurned()
	{
		isBurned = true;
		burnTime = 0;
	}
	
	/// <summary>
	/// Shoot at contact. xu li dan nao dan trung ke dich
	/// </summary>
	/// <param name='damage'>
	/// Damage.
	/// </param>
	/// <param name='contactPoint'>
	/// Contact point.
	/// </param>
	public virtual void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		// Zero damage or an energy hit skips every effect and clears the energy flag, so it only
		// covers one call.
		if(damage <=0 || isEnergy)
		{
			isEnergy = false;
			return;
		}
		// Players and soft enemies bleed. Robots, tanks, bikes and flying robots throw sparks
		// instead. Any enemy must derive from BaseEnemy or the cast fails.
		if( CurrentCharacterType ==CharacterType.PLAYER ||
		   (CurrentCharacterType == CharacterType.ENEMY && ((BaseEnemy)this).CurrentEnemyType != EnemyType.ROBOT_ENEMY 
		  && ((BaseEnemy)this).CurrentEnemyType != EnemyType.TANK_ENEMY && ((BaseEnemy)this).CurrentEnemyType != EnemyType.MOTOBIKE_ENEMY
		  && ((BaseEnemy)this).CurrentEnemyType != EnemyType.FLYINGROBOT_EMENY) )
		{
			if(!isBurned)
			{
                Blood mBlood = ObjectPoolExtensions.Spawn<Blood>(GameManager.Instance.bloodPrefab);
				mBlood.transform.parent = transform.parent;
                // Blood sits at the character's x but at the hit's height.
                mBlood.transform.position = new Vector2(transform.position.x, contactPoint.y);
				// The blood's mirroring follows the last stored attack direction.
				if(directionEnemyAttack == BulletDirection.LEFT_TO_RIGHT)
				{
                    mBlood.Init(Vector2.one);
				}else
				{
                    mBlood.Init(new Vector2(-1, 1));
				}
			}else{
				// A burn uses up the burn flag, so each GetBurned shows at most one burn effect.
				isBurned = false;
				if(burnEff == null || !burnEff.activeInHierarchy){
					burnEff = PoolManager.Pools["Effect"].Spawn("EnemyBurn",transform).gameObject;
					burnEff.transform.localPosition = Vector3.zero;
				}
			}
		}else
		{
			if(CurrentCharacterType == CharacterType.ENEMY)
			{
				if(((BaseEnemy)this).CurrentEnemyType == EnemyType.ROBOT_ENEMY 	||
				   ((BaseEnemy)this).CurrentEnemyType == EnemyType.TANK_ENEMY  	||
				   ((BaseEnemy)this).CurrentEnemyType == EnemyType.MOTOBIKE_ENEMY ||
				   ((BaseEnemy)this).CurrentEnemyType == EnemyType.FLYINGROBOT_EMENY)
				{
					if(!isBurned){
						GameObject steelHitEffect = Instantiate(shootToSteelEffect) as GameObject;
						steelHitEffect.transform.parent = transform;
						steelHitEffect.transform.position = new Vector2(contactPoint.x,contactPoint.y);
						steelHitEffect.SetActive(true);
						steelHitEffect.GetComponent<ParticleSystem>().Play();
						AudioManager.Instance.PlayRicochetSound(RicochetType.BULLET);
					}else
					{
						isBurned = false;
						if(burnEff == null || !burnEff.activeInHierarchy){
							if(((BaseEnemy)this).CurrentEnemyType == EnemyType.MOTOBIKE_ENEMY)
							{
								burnEff = PoolManager.Pools["Effect"].Spawn("EnemyBurn",transform).gameObject;
							}else
							{
								burnEff = PoolManager.Pools["Effect"].Spawn("EnemyBurnTank",transform).gameObject;
							}
							burnEff.transform.localPosition = Vector3.zero;
						}
					}
				}
			}
		}
	}
	
	public virtual void GetHit(float damage)
	{
		if(damage <=0 || isEnergy)
		{
			isEnergy = false;
			return;
		}
		Blood mBlood = ObjectPoolExtensions.Spawn<Blood>(GameManager.Instance.bloodPrefab);
		mBlood.transform.parent = transform.parent;
		mBlood.transform.localPosition = transform.localPosition;

		// With no known direction, the blood is mirrored at random, half the time each way.
		if(Random.Range(0,2) == 0){
			mBlood.Init(Vector2.one);
		}else{
			mBlood.Init(new Vector2(-1,1));
		}
	}

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="coll">Coll.</param>
	public virtual void OnCollisionEnter(Collision coll)
	{
		//MeshPiece
		if(MyRigidbody.drag != 0 )
		{
			// Landing on a MeshPiece clears the drag, so the fall slows only until ground contact.
			if(coll.transform.name.Equals("MeshPiece"))
			{
				MyRigidbody.drag = 0;
			}
		}
	}
	
	public void RecoverySpeed()
	{
		Speed = OrgSpeed;
	}
	#endregion
	
}
