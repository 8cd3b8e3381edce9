/*
 * Controls the player character: each DoUpdate turns joystick input into running, jumping, rush
 * and avoid moves, then applies terrain lift and jump drift. Assigning CurrentActionType plays the
 * matching sound and animation, so movement, damage and death all change state through that
 * setter. Damage goes to the electric shield while it is active and protected, and otherwise to
 * HP, which drives the HUD bar, the dying alert and Died. Init must run before InitListWeapon,
 * because Init creates the weapon list and finds the Weapon mount that new guns are parented
 * under.
 */
using UnityEngine;
using Holoville.HOTween;
using PathologicalGames;

public class PlayerEntity_Scripts : CharacterEntity {
	
	/// <summary>
	/// One entry per profile weapon slot, with null for an empty slot, so an index here matches the
	/// HUD slot index.
	/// </summary>
	private System.Collections.ArrayList mWeaponList;
	private float mTimeRushStart;
	private GameObject burnEffect;
	/// <summary>
	/// Set true by ShowNewScore and cleared ten seconds later by FinishFeverTime.
	/// </summary>
	public bool IsFeverTime {
		get { return isFeverTime; }
		set { isFeverTime = value; }
	}
	/// <summary>
	/// Marker moved to the aim point and shown each time Target fires a bullet.
	/// </summary>
	public GameObject mTarget;
	/// <summary>
	/// Hidden in Init and moved onto the nearest living enemy by AutoTarget.
	/// </summary>
	public GameObject mTargetPoint;
	public GameObject RushEffect;
	public GameObject ReloadWarningEffect; 
	public ShieldElectric mShieldElectric;
	private bool isFeverTime = false;
	private Transform WeaponTransform;
	private ParticleSystem JumpDust;
	
	#region GetterSetter
	public System.Collections.ArrayList WeaponList{
		get { return mWeaponList; }
		set { mWeaponList = value;	}
	}
	
	private UIButton mButton;	

	/// <summary>
	/// Joystick vector; CommonMovementMethod tests its components against the 0.2, 0.3 and 0.7
	/// thresholds.
	/// </summary>
	private Vector3 movement;
	public Vector2 actionMovePos;
	public UIJoystick mJoystick;
	#endregion
	
	//constant
	private const float DYING_HP_LEVEL1 = 30f;
	/// <summary>
	/// CheckDyingEffect tests the lower level first, so HP 10 gets the 0.3 tween and HP 20 gets the
	/// 0.8 tween.
	/// </summary>
	private const float DYING_HP_LEVEL2 = 15f;
	/// <summary>
	/// RushWait multiplies Speed by this for 0.2 s and then divides it back, e.g. 1050 to 2100 and
	/// back to 1050.
	/// </summary>
	private const float RUSH_ACCELERATOR = 2.0f;

	// Use this for initialization
	public override void Init (params System.Object[] inputs) {
		// The dust lives under CharacterManager rather than under the player, so JUMP_END places
		// it from the player's local position.
		JumpDust = Utilizer.FindChildByName (CharacterManager.Instance.transform, "JumpDust").GetComponent<ParticleSystem>();
		JumpDust.gameObject.SetActive (false);
		base.Init(inputs);
		CurrentCharacterType = CharacterType.PLAYER;
		// inputs[0] must be a boxed float; a boxed int would make this unboxing cast throw.
		MaxHP = (float)inputs[0];
		CurrentHp = MaxHP;
		mWeaponList = new System.Collections.ArrayList ();
		
		// Velocity is Speed times fixedDeltaTime, so with a 0.02 step this gives 21 units per
		// second.
		Speed = 1050;
		OrgSpeed = Speed;
		
		Diffusion = true;
		WeaponTransform = Utilizer.FindChildByName(this.transform, "Weapon");
		
		mShieldElectric = Utilizer.FindChildByName(this.transform, "SHIELDELECTRIC").GetComponent<ShieldElectric> ();
		mShieldElectric.InitData (120, 1f, 0f, false, false, mShieldElectric.transform, (Vector2)mShieldElectric.transform.localPosition);
		// The shield stays hidden until ActiveShieldElectric, and only a visible shield is updated
		// or absorbs damage.
		mShieldElectric.gameObject.SetActive(false);
		IsInited = true;
		mTargetPoint.SetActive (false);
	}
	
	/// <summary>
	/// Refills the shield to its base power before showing it.
	/// </summary>
	public void ActiveShieldElectric () {
		mShieldElectric.SetElectricPower (mShieldElectric.getElectricPowerBase ());
		mShieldElectric.gameObject.SetActive(true);
	}
	
	public override void DoUpdate () {
		base.DoUpdate ();
		// A dead player returns here, skipping movement, terrain lift and jump drift.
		if (CurrentHp <= 0)
		{
			if(CurrentActionType != ActionType.DIED)
				Died();
			return;
		}
		else
		{
			// isRunAtStartGame starts true, and MoveAtStartGame ignores the joystick until the
			// player has run in past local x -20.
			if(!isRunAtStartGame)
			{
				if(mJoystick != null)
				{
					movement = new Vector3(mJoystick.position.x, mJoystick.position.y, 0);
				}
				else
				{
					movement = new Vector3(0, 0, 0);
				}
				CommonMovementMethod (movement);
				if (mShieldElectric.gameObject.activeSelf) {
					mShieldElectric.DoUpdate();			
				}
			}
			else                             
			{
				MoveAtStartGame();
			}
		}
		// The ray starts 8.5 above the player and reaches 9 down, to 0.5 below the feet; each
		// MeshPiece hit lifts the player 0.5, so two hits lift 1.0.
		hitInfo = Physics.RaycastAll (new Vector3(this.transform.position.x, this.transform.position.y + 8.5f, this.transform.position.z), new Vector3(0, -10, 0), 9);
		foreach(RaycastHit hit in hitInfo)
		{
			if(hit.collider.name.Equals("MeshPiece"))
			{
				this.transform.position += new Vector3(0, 0.5f, 0);
			}
		}
		if( info != null)
		{
			// Keeps the new-score badge's rotation matched to the player while it is attached.
			info.localRotation = this.transform.localRotation;
		}
		// During a jump the player drifts left each frame, and the step grows with airtime: 0.3
		// after 0.8 s, 0.6 after 2 s, 1 after 3.5 s and 3 after 5 s.
		if(isJump)
		{
			jumpDuration += Time.deltaTime;
			if(jumpDuration > 5)
			{
				MyTransform.position += Vector3.left * 3;
			}
			else if(jumpDuration > 3.5f)
			{
				MyTransform.position += Vector3.left * 1;
			}
			else if(jumpDuration > 2)
			{
				MyTransform.position += Vector3.left * 0.6f;
			}
			else if(jumpDuration > 0.8f)
			{
				MyTransform.position += Vector3.left * 0.3f;
			}
		}
	}
	void FixedUpdate()
	{
		// After touching oil, the player is pushed one unit left each physics step while within
		// 2.4 units (x and y only), until ReleaseOil clears the reference.
		if(oilTransform != null && Vector2.Distance(MyTransform.position, oilTransform.position) < 2.4f)
		{
			MyTransform.position += Vector3.left;
		}
	}
	public void ReleaseOil()
	{
		oilTransform = null;
	}
	private float currentDistanceToOil = 0;
	private Transform oilTransform;
	public override ActionType CurrentActionType{
		get { return base.CurrentActionType; }
		set {
			// The setter acts only on a change, so assigning the same state every frame does not
			// restart its sound or animation.
			if (base.CurrentActionType != value) {
				base.CurrentActionType = value;
				AudioManager.Instance.PlayActionSound(this.CurrentCharacterType, EnemyType.PISTOL_ENEMY, base.CurrentActionType);
				switch (base.CurrentActionType) {
				case ActionType.IDLE:					
					// An idle state does not cut off a ReloadWarning clip that is still playing.
					if(!CurrentAnimator.IsPlaying("ReloadWarning"))
						CurrentAnimator.Play("Idle");
					break;
				case ActionType.RUN_FORWARD:
					CurrentAnimator.Play("Run");
					break;
				case ActionType.RUN_BACK:
					CurrentAnimator.Play("RunBack");
					break;
				case ActionType.AVOID_UP:
					CurrentAnimator.Play("AvoidUp");
					break;
				case ActionType.AVOID_DOWN:
					CurrentAnimator.Play("AvoidDown");
					break;
				case ActionType.RUSH:
					CurrentAnimator.Play("Rush");
					break;
				case ActionType.RELOAD_WARNING:
					// Target plays the ReloadWarning clip itself before it sets this state.
					break;		
				case ActionType.JUMP_START:
					CurrentAnimator.Play("JumpStart");
					break;
				case ActionType.JUMP_END:
					JumpDust.Stop ();
					JumpDust.gameObject.SetActive(false);
					JumpDust.transform.localPosition = transform.localPosition + new Vector3(0f, -2.3f, 0f);
					// Deactivating and then reactivating the dust object makes it appear at the
					// new landing spot.
					JumpDust.gameObject.SetActive(false);
					JumpDust.gameObject.SetActive (true);
					isJump = false;
					jumpDuration = 0;
					// Restores the interpolation that was turned off at take-off.
					MyRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
					CurrentAnimator.Play("JumpEnd");
					break;				
				case ActionType.DIED:
					// Clearing the callback stops a pending HitCompleteDelegate from switching the
					// dying player back to Idle.
					CurrentAnimator.AnimationCompleted = null;
					CurrentAnimator.Play ("Die");
					break;
				default :
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false only when the player is dead. An empty slot makes CurrentWeapon null, and an
	/// index outside the list throws.
	/// </summary>
	public virtual bool ChangeWeapon(int weaponIndex)
	{
		if (base.CurrentActionType == ActionType.DIED) {
						return false;
				} 
		else 
		{
			var previousWeapon = CurrentWeapon;
			
			if(previousWeapon != null)
				MasterAudio.StopAllSoundsOfTransform(previousWeapon.transform);
			
			CurrentWeapon = (WeaponBase) mWeaponList[weaponIndex];
			if(previousWeapon != null)
			{
				previousWeapon.AnimationChangeWeapon();
			}
		}
		
		return true;
	}

	private bool isRunAtStartGame = true;
	
	public float power = 95f;
	public float drag = 5f;
	/// <summary>
	/// Destroys the previous guns and rebuilds one entry per profile slot; a negative id marks an
	/// empty slot, and other ids are cast to WeaponType to name the prefab under Weapon/. Each new
	/// gun is briefly CurrentWeapon while it is set up, parented under WeaponTransform and left
	/// inactive, and ChangeWeapon(0) then selects slot 0.
	/// </summary>
	public void InitListWeapon()
	{
		GameObject gunObject = null;
		for(int i = 0; i < mWeaponList.Count; i++)
		{
			if(mWeaponList[i] != null)
				Destroy(((WeaponBase)mWeaponList[i]).gameObject);			
		}
		mWeaponList.Clear ();
		
		for(int i = 0; i < SaveManager.MyProfile.ListActiveWeapon.Length; i++)
		{
			if (SaveManager.MyProfile.ListActiveWeapon[i] < 0) {
				HUDManager.Instance.ChangeListWeapon(WeaponType.NONE, 0, 0, i);
				mWeaponList.Add(null);
			} else {
			gunObject =  Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/"+((WeaponType)SaveManager.MyProfile.ListActiveWeapon[i]).ToString())) as GameObject;
			
			CurrentWeapon = gunObject.GetComponent<WeaponBase>();
			gunObject.transform.parent = WeaponTransform;
			CurrentWeapon.Init(this, (WeaponType)SaveManager.MyProfile.ListActiveWeapon[i]);
			gunObject.transform.localPosition = Vector3.zero;
			gunObject.transform.localScale = Vector3.one;
			gunObject.SetActive(false);
			HUDManager.Instance.ChangeListWeapon((WeaponType)SaveManager.MyProfile.ListActiveWeapon[i], CurrentWeapon.Level, CurrentWeapon.BulletMax, i);
			this.mWeaponList.Add(CurrentWeapon);	
		}
		}
		ChangeWeapon(0);
		HUDManager.Instance.ChangeTimeScale(0.55f);
	}

	public void TargetPress()
	{
		
	}
	
	/// <summary>
	/// Aims at the first touch that ended this frame, or at (0,0) if none ended. Only touch aims
	/// are converted to world space; with isKeyboard the vector is used as it is.
	/// </summary>
	public void Target(bool isKeyboard = false)
	{
		if (CurrentActionType == ActionType.DIED) {
						return;
				}
		Vector2 aimPos = new Vector2 ();
		
		for (int i = 0; i < Input.touchCount; ++i) {
           if (Input.GetTouch(i).phase == TouchPhase.Ended) {
               aimPos = Input.GetTouch(i).position;
               break;
           }
       }
		
		if (!isKeyboard) {
			aimPos = GameManager.Instance.gameCamera.ScreenToWorldPoint (aimPos);
		}

		if(MyTransform.position.x > aimPos.x)
		{
			TurnPlayer(false);
		}
		else
		{
			TurnPlayer(true);
		}
		
		// A shot is blocked while the weapon is vibrating, reloading or empty. The reload warning
		// appears only for a plain empty weapon while the player is not in a rush, and the
		// animation switches only from idle.
		if(CurrentWeapon.IsVibrating || CurrentWeapon.IsReloading || CurrentWeapon.BulletCurrent < 1)
		{
			if(CurrentWeapon.BulletCurrent < 1 && !CurrentWeapon.IsReloading && !CurrentWeapon.IsVibrating && !isFly)
			{
				if(CurrentActionType == ActionType.IDLE)
				{
					CurrentAnimator.StopAndResetFrame();
					CurrentAnimator.Play("ReloadWarning");
					CurrentActionType = ActionType.RELOAD_WARNING;
				}
				ReloadWarningEffect.SetActive(true);
			}
		}
		else
		{
			CurrentWeapon.CreateBullet(aimPos);
			mTarget.transform.position = aimPos;
			mTarget.SetActive(true);
		}
	}
	
	
	bool isJump = false;
	float jumpDuration = 0f;
	
	public void Jump()
	{
	
	}
	
	private bool isRush = false;
	private bool isFly = false;
	/// <summary>
	/// Only sets a flag; CommonMovementMethod starts RushWait on the next horizontal move, which
	/// clears the flag.
	/// </summary>
	public void Rush()
	{
		if(!isFly && !ForceStop)
		{

			isRush = true;

		}
	}

	private RaycastHit[] hitInfo;
	private Transform info;	
	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		// An active, protected shield absorbs the full damage, and HP is left unchanged.
		if (mShieldElectric.gameObject.activeSelf && mShieldElectric.isProtected) 
		{
			mShieldElectric.SetElectricPower(mShieldElectric.getElectricPower() - damage);
			ShowShieldHitEffect(contactPoint);
		}
		else
		{
			base.GetShootAtContact (damage, contactPoint);
			// The hit reaction plays only from idle, rush or run states, so jumps and avoids keep
			// their animation; IsHit then blocks movement until HitCompleteDelegate.
			if(CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUSH || CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK)
			{
				CurrentActionType = ActionType.IDLE;
				IsHit = true;
				// A contact more than 0.06 above the player's local y counts as a headshot, e.g.
				// 1.1 against 1.0.
				if(contactPoint.y - this.transform.localPosition.y > 0.06f)
				{
					CurrentAnimator.Play ("Headshot");
				}
				else
				{
					CurrentAnimator.Play ("Hit");
				}
				AudioManager.Instance.PlayEffectSound(SoundEffectType.PLAYER_HIT);
				CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
			}
			// In debug mode HP is not reduced, but the HUD and the dying alert still refresh.
			if(!GameManager.Instance.IsDebug)
			{
				CurrentHp -= damage;
			}
			if(CurrentHp <= 0)
			{
				if(CurrentActionType != ActionType.DIED)
					Died();
				HUDManager.Instance.SetHpPlayerBar(0, MaxHP);
				HUDManager.Instance.SetHpPlayerBar(0, MaxHP);
			}
			else
				HUDManager.Instance.SetHpPlayerBar(CurrentHp, MaxHP);
			
			CheckDyingEffect ();
		}
	}

	/// <summary>
	/// Same shield-then-HP order as GetShootAtContact, but without a headshot check or a forced
	/// IDLE.
	/// </summary>
	public override void GetHit (float damage)
	{
		if (mShieldElectric.gameObject.activeSelf && mShieldElectric.isProtected) 
		{
			mShieldElectric.SetElectricPower(mShieldElectric.getElectricPower() - damage);
			ShowShieldHitEffect(this.transform.position);
		}
		else
		{
			base.GetHit (damage);
			if(CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUSH || CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK)
			{
				IsHit = true;
				CurrentAnimator.Play ("Hit");
				AudioManager.Instance.PlayEffectSound(SoundEffectType.PLAYER_HIT);
				CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
			}
			if(!GameManager.Instance.IsDebug)
			{
				CurrentHp -= damage;
			}
			if(CurrentHp <= 0)
			{
				if(CurrentActionType != ActionType.DIED)
					Died();
			}
			else
				HUDManager.Instance.SetHpPlayerBar(CurrentHp, MaxHP);
			
			CheckDyingEffect();
		}
	}
	public void ShowShieldHitEffect(Vector3 contactPoint)
	{
		burnEffect = PoolManager.Pools["Effect"].Spawn("Energy", mShieldElectric.transform).gameObject;
		burnEffect.transform.position = contactPoint;
		
		float localPositionX = burnEffect.transform.localPosition.x;
		float localPositionY = burnEffect.transform.localPosition.y;
		
		// Only the first failing test in the order x high, x low, y high, y low is clamped to
		// 0.26, so a local point of (0.4, 0.5) becomes (0.26, 0.5).
		if(burnEffect.transform.localPosition.x > 0.26f)
		{
			localPositionX = 0.26f;
		}
		else if(burnEffect.transform.localPosition.x < -0.26f)
		{
			localPositionX = -0.26f;
		}
		else if(burnEffect.transform.localPosition.y > 0.26f)
		{
			localPositionY = 0.26f;
		}
		else if(burnEffect.transform.localPosition.y < -0.26f)
		{
			localPositionY = -0.26f;
		}
		
		burnEffect.transform.localPosition = new Vector3(localPositionX, localPositionY, 0f);
		
		// The integer Range gives a whole-degree spin from 0 to 359.
		burnEffect.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0, 360));
	}
	
	public override void Died ()
	{
		HUDManager.Instance.ClearHpBar();
		HUDManager.Instance.ChangeTimeScale(0.4f);
		// The DIED state is set before base.Died, so the setter plays Die and clears the hit
		// callback first.
		CurrentActionType = ActionType.DIED;
		base.Died();
		CurrentWeapon.HandleWhenPlayerDied();
		// The run's distance becomes the profile score, and it is posted through the Facebook API
		// only when a user is logged in.
		SaveManager.MyProfile.Score =  GameManager.Instance.GetDistance();
		if (FB.IsLoggedIn) {
			FacebookManager.Instance.CallFBAPI(FacebookManager.TypeAction.CreateOrUpdateScore);
		}
	}
	
	private void CheckDyingEffect()
	{
		// Example: HP 0 pauses the alert at 0.5, HP 12 starts tween 0.3, HP 25 starts tween 0.8,
		// and HP above 30 stops it.
		if(CurrentHp <= 0)
			DyingAlert.Instance.PauseWithValue(0.5f);
		else if(CurrentHp <= DYING_HP_LEVEL2)
			DyingAlert.Instance.StartTween(0.3f);
		else if(CurrentHp <= DYING_HP_LEVEL1)
			DyingAlert.Instance.StartTween(0.8f);
		else
			DyingAlert.Instance.StopTween();
	}
	
	public void RecoveryHp(int percentHp)
	{
		// A dead player is not revived by healing.
		if(CurrentHp <= 0)
			return;
		// Heals a percentage of MaxHP, e.g. 25 with MaxHP 200 adds 50.
		CurrentHp += MaxHP*percentHp/100.0f;
		HUDManager.Instance.SetHpPlayerBarUp(CurrentHp, MaxHP);
		CheckDyingEffect();
	}

	private System.Collections.IEnumerator RushWait()
	{
		isRush = false;
		Speed *= RUSH_ACCELERATOR;
		isFly = true;
		// During the dash the effect is moved up to the player's parent, so it stays where the
		// rush began; it faces 180 degrees on Y for a leftward rush.
		RushEffect.transform.parent = this.transform.parent.transform;
		if(RushToRight)
		{
			RushEffect.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		else
		{
			RushEffect.transform.localEulerAngles = new Vector3(0, 180f, 0);
		}
		RushEffect.SetActive(true);
		
		yield return new WaitForSeconds(0.2f);
		RushEffect.transform.parent = this.transform;
		RushEffect.transform.localPosition = Vector3.zero;
		// After 0.2 s the effect returns to the player, isFly clears and Speed is restored.
		isFly = false;
		Speed /= RUSH_ACCELERATOR;
	}
	
	public void MoveAtStartGame()
	{
		// Keeps the current vertical velocity so gravity still applies during the automatic run.
		MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
		CurrentActionType = ActionType.RUN_FORWARD;
		if(this.transform.localPosition.x > -20f)
			isRunAtStartGame = false;
	}
	
	private bool RushToRight;
	
	public override void OnCollisionEnter(Collision collision) 
	{
		base.OnCollisionEnter(collision);
		if(collision.transform.name.Equals("Oil"))
		{
			// Pushes the player back at 5 units per second and stores the oil for FixedUpdate's
			// repeated push.
			MyRigidbody.velocity = Vector3.left * 5;
			oilTransform = collision.transform;
		}
	}
	
	public void CommonMovementMethod(Vector3 movement)
	{
		// Take-off sets drag to the drag field; a lower drag reading during a jump counts as
		// landing.
		if(isJump && MyRigidbody.drag < drag)
		{
			CurrentActionType = ActionType.JUMP_END;
			return;
		}
		if(IsHit)
			return;
		var move = 0.2f;
		// A jump needs the stick mostly up (y above 0.3, x within 0.7), no jump in progress and no
		// JumpStart clip playing. It resets velocity and applies an instant upward change of
		// power.
		if(movement.y > 0.3f && movement.x > -0.7f && movement.x < 0.7f && !isJump && MyRigidbody.drag < drag && !CurrentAnimator.IsPlaying("JumpStart"))
		{
			isJump = true;	
			MyRigidbody.interpolation = RigidbodyInterpolation.None;
			MyRigidbody.velocity = Vector3.zero;
			MyRigidbody.angularVelocity = Vector3.zero;			
			MyRigidbody.AddForce (Vector3.up * power, ForceMode.VelocityChange);
			MyRigidbody.drag = drag;

			CurrentActionType = ActionType.JUMP_START;
		}
		else if (MyRigidbody.drag != drag && !CurrentAnimator.IsPlaying("JumpEnd"))
		{
			if(movement.y < 0.3f || movement.x > 0.7f || movement.x < -0.7f)
			{
				// While flying the player keeps moving in the rush direction whatever the stick
				// says.
				if((!isFly && movement.x > move && movement.y > -0.7f && !ForceStop) || (isFly && RushToRight && !ForceStop))
				{
					if(isRush)
					{
						RushToRight = true;
						StartCoroutine(RushWait());
					}
					MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
					// The player faces forward when the weapon is on the side of movement, e.g.
					// player x 2 and weapon x 3 while moving right.
					if(this.transform.position.x < CurrentWeapon.transform.position.x || isRush)
					{
						if(isFly)
						{
							CurrentActionType = ActionType.RUSH;
							TurnPlayer(true);
						}
						else
						{
							CurrentActionType = ActionType.RUN_FORWARD;
						}
					}
					else
					{
						CurrentActionType = ActionType.RUN_BACK;
					}
					if(CurrentActionType == ActionType.RUN_FORWARD && isRush && isFly)
					{
						TurnPlayer(true);
						CurrentActionType = ActionType.RUN_BACK;
					}
				}
				else  if((!isFly && movement.x < -move && movement.y > -0.7f) || (isFly && !RushToRight))
				{
					ForceStop = false;

					// Left moves are allowed only while the player is more than 15 pixels from the
					// screen's left edge; otherwise the idle target is set 10 pixels from that
					// edge.
					if(GameManager.Instance.gameCamera.WorldToScreenPoint(this.transform.position).x > 15)
					{
						if(isRush)
						{
							RushToRight = false;
							StartCoroutine(RushWait());
						}
						MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
						
						if(this.transform.position.x > CurrentWeapon.transform.position.x || isRush)
						{
							if(isFly)
							{
								CurrentActionType = ActionType.RUSH;
								TurnPlayer(false);
							}
							else
							{
								CurrentActionType = ActionType.RUN_FORWARD;
							}
						}
						else
						{
							CurrentActionType = ActionType.RUN_BACK;
						}
						if(CurrentActionType == ActionType.RUN_FORWARD && isRush && isFly)
						{
							TurnPlayer(false);
							CurrentActionType = ActionType.RUN_BACK;
						}
					}
					else
					{
							NearestIdlePosition = GameManager.Instance.gameCamera.ScreenToWorldPoint(new Vector3(10, GameManager.Instance.gameCamera.WorldToScreenPoint(this.transform.position).y, GameManager.Instance.gameCamera.WorldToScreenPoint(this.transform.position).z));
							CurrentActionType = ActionType.IDLE;
					}
				}
				
				else if(movement.y < -move)
				{
					CurrentActionType = ActionType.AVOID_DOWN;
				}
				else if(movement.y > move)
				{
					// Raising the stick only ends a down-avoid; it does not start an up-avoid from
					// another state.
					if(CurrentActionType == ActionType.AVOID_DOWN)
					{
						CurrentActionType = ActionType.AVOID_UP;
					}
				}
				else
				{
					CurrentActionType = ActionType.IDLE;
				}
			}
		}
	}
	
	private void TurnPlayer(bool isRight)
	{
		if(isRight)
		{
			transform.localEulerAngles = new Vector3(0, 0, 0);
			// Keeps the weapon's z aim angle but clears its own x and y turns, so it follows the
			// body's facing.
			CurrentWeapon.transform.localEulerAngles = new Vector3(0, 0, CurrentWeapon.transform.localEulerAngles.z);
		}
		else
		{
			transform.localEulerAngles = new Vector3(0, 180f, 0);
			CurrentWeapon.transform.localEulerAngles = new Vector3(0, 0, CurrentWeapon.transform.localEulerAngles.z);
		}
	}
	
	public void ReloadManual()
	{
		// The HUD's current slot index chooses the weapon, which may differ from CurrentWeapon. A
		// full or already-reloading weapon is ignored.
		if(((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).BulletCurrent >= ((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).BulletMax || ((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).IsReloading)
		{
			return;
		}
		((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).IsReloading = true;
		int gunID = HUDManager.Instance.mCurrentWeapon;
		// mReloadList lets each slot start only one reload tween at a time.
		if(!HUDManager.Instance.mReloadList.Contains(gunID))
		{
			HUDManager.Instance.SetBulletCurrent(0);
			HUDManager.Instance.mReloadList.Add(gunID);
		}
		else
			return;
		if(HUDManager.Instance.ReloadWarning[gunID].activeSelf)
		{
			HUDManager.Instance.ReloadWarning[gunID].SetActive(false);
		}
		
		CurrentWeapon.ReloadAnimation();
		
		var timeReload = ((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).ReloadTime;
		// The gauge drains in ReloadTime times the current fill, e.g. 2 s at half fill takes 1 s,
		// and BulletReset then refills the slot.
		HOTween.To(HUDManager.Instance.Gun[gunID], timeReload*HUDManager.Instance.Gun[gunID].fillAmount, new TweenParms().Prop("fillAmount", 0).Ease(EaseType.EaseInQuad)
		          .OnComplete( () =>
		{
			HUDManager.Instance.BulletReset(gunID);
		}));
	}

	private void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// The callback removes itself, so it fires once per hit.
		CurrentAnimator.AnimationCompleted = null;
		CurrentAnimator.Play ("Idle");
		IsHit = false;
	}

	public void ShowNewScore(Transform infoNewScore)
	{
		IsFeverTime = true;
		info = infoNewScore;
		info.parent = this.transform;
		info.position = new Vector3(this.transform.position.x, this.transform.position.y + 8f, info.position.z);
		// Invoke finds its targets by method name, so renaming these two methods breaks the timers
		// silently.
		Invoke("FinishNewScoreEffect", 2f);
		Invoke("FinishFeverTime", 10f);
	}

	private void FinishNewScoreEffect()
	{
		TweenAlpha tween = Utilizer.FindChildByName (info, "Avatar").GetComponent<TweenAlpha> ();
		tween.AddOnFinished (DestroyNewScore);
		tween.enabled = true;
	}

	private void FinishFeverTime()
	{
		IsFeverTime = false;
	}

	private void DestroyNewScore()
	{
		Destroy (info.gameObject);
	}
	
	public void AutoTarget()
	{
		// Zero means no enemy found yet. With no living enemies the target point does not move,
		// and distances use only x and y.
		float nearestDistance = 0.0f;
		foreach(BaseEnemy enemy in CharacterManager.Instance.ListEnemies)
		{
			if(enemy.CurrentActionType != ActionType.DIED)
			{
				if(nearestDistance == 0)
				{
					nearestDistance = Vector2.Distance(this.transform.position, enemy.transform.position);
					mTargetPoint.transform.position = enemy.transform.position;
				}
				else if(nearestDistance > Vector2.Distance(this.transform.position, enemy.transform.position))
				{
					nearestDistance = Vector2.Distance(this.transform.position, enemy.transform.position);
					mTargetPoint.transform.position = enemy.transform.position;
				}
			}
		}
	}
}
