/*
 * Shared runtime weapon logic. Init caches the owner and transforms, then InitData scales the raw
 * weapon table row by the weapon level. Subclasses override CreateBullet, ChangeWeapon and the
 * animation hooks. Update aims enemy weapons at Target and levels player weapons after an idle
 * second. Timed states run through Invoke: AnimationShot holds IsVibrating until VibratingFinish,
 * and ReloadAuto holds IsReloading until ReloadAutoFinish.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class WeaponBase : WeaponStatus
{
	protected WeaponType mWeaponType;
	protected int mBulletCurrent;
	protected float mSpeed;
	protected float mRange;
	protected bool mPenetration;
	protected bool mDiffusion;

	protected bool mIsReloading;

	protected int mLevel;

	protected float elapseTimeToNextAttack = 0;
	protected CharacterEntity currentCharacter;
	protected GameObject cartoucheResource;
	protected CharacterType currentCharacterType;
	protected tk2dSpriteAnimator animator;
	protected bool isVibrating;
	protected bool isChange;
	protected GameObject mBulletAsset;
	protected Transform turret;
	protected Cartouche cartouche;
	protected Transform target;
	private Transform myTransform;
	private Transform parentTransform;
	protected float timeToNormalDirection = 1f;
	protected Animator animShot;

	public bool IsChange
	{
		get{
			return isChange;
		}
		set{
			isChange = value;
		}
	}
	
	public GameObject BulletAsset
	{
		get
		{
			return mBulletAsset;
		}
		set
		{
			mBulletAsset = value;
		}
	}

	public Transform Target
	{
		get
		{
			return target;
		}
		set
		{
			target = value;
		}
	}
	
	public Cartouche Cartouche
	{
		get
		{
			return cartouche;
		}
		set
		{
			cartouche = value;
		}
	}
	
	public Transform Turret
	{
		get
		{
			return turret;
		}
		set
		{
			turret = value;
		}
	}
	
	public bool IsVibrating
	{
		get
		{
			return isVibrating;
		}
		set
		{
			isVibrating = value;
		}
	}

	public WeaponType CurrentWeaponType
	{
		get
		{
			return mWeaponType;
		}
		set
		{
			mWeaponType = value;
		}
	}
		
	public int BulletCurrent
	{
		get
		{
			return mBulletCurrent;
		}
		set
		{
			mBulletCurrent = value;
		}
	}

	public float Speed
	{
		get
		{
			return mSpeed;
		}
		set
		{
			mSpeed = value;
		}
	}

	public float Range
	{
		get
		{
			return mRange;
		}
		set
		{
			mRange = value;
		}
	}

	public bool Penetration
	{
		get
		{
			return mPenetration;
		}
		set
		{
			mPenetration = value;
		}
	}
	
	public bool Diffusion
	{
		get
		{
			return mDiffusion;
		}
		set
		{
			mDiffusion = value;
		}
	}
	
	public bool IsReloading
	{
		get{
			return mIsReloading;
		}
		// Clearing the flag is the refill point. It sets BulletCurrent to BulletMax and stops the
		// reload animation. Setting the flag to true does nothing else.
		set{
			if(!value)
			{
				BulletCurrent = BulletMax;
				ReloadAnimationFinish();
			}
			mIsReloading = value;
		}
	}
	
	public int Level
	{
		get
		{
			return mLevel;
		}
		set
		{
			mLevel = value;
		}
	}



	public float ElapsedTimeToNextAttack {
		get {
			return elapseTimeToNextAttack;
		}
		set {
			elapseTimeToNextAttack = value;
		}
	}

	public float TimeToNormalDirection {
		get {
			return timeToNormalDirection;
		}
		set {
			timeToNormalDirection = value;
		}
	}

	public CharacterEntity CurrentCharacter {
		get {
			return currentCharacter;
		}
		set {
			currentCharacter = value;
		}
	}

	public CharacterType CurrentCharacterType {
		get {
			return currentCharacterType;
		}
		set {
			currentCharacterType = value;
		}
	}

	public tk2dSpriteAnimator CurrentAnimator {
		get {
			return animator;
		}
		set {
			animator = value;
		}
	}

	public Transform MyTransform {
		get {
			return myTransform;
		}
	}

	/// <summary>
	/// Reads the inputs by position: 0 attack, 1 speed, 2 magazine, 3 range, 4 shot delay, 5
	/// reload, 7 penetration, 8 diffusion, and 9 weapon type as an int. Index 6 is not read. It
	/// relies on Init having set MyTransform.
	/// </summary>
	public void InitData(params System.Object[] inputs)
	{
		if(CurrentCharacterType == CharacterType.PLAYER)
			Level = SaveManager.MyProfile.GetLevel(CurrentWeaponType);
		else
			Level = 1;

		// Each level adds a twentieth of the base value, using integer division. For example, base
		// 30 at level 5 gives 30 + 4*30/20 = 36.
		Attack = Mathf.CeilToInt((int)inputs[0] + (Level - 1) * (int)inputs[0] / 20);
		if(WeaponDataTemp.GetBulletMaxUpdate(CurrentWeaponType))
			BulletMax = Mathf.CeilToInt((int)inputs[2] + (Level - 1) * (int)inputs[2] / 20);
		else
			BulletMax = WeaponDataTemp.DEF_BULLET_MAX;

		// The entry goes through text so that any boxed number can be cast to double. For example,
		// base 20 at level 5 gives (20 - 4) / 40 = 0.4. Very high levels would make the result
		// negative, so it is clamped at 0.
		inputs[4] = double.Parse(inputs[4].ToString());
		double time=System.Math.Round(((double)inputs[4] - (Level - 1) * (double)inputs[4] / 20d)/40d,1);
		TimeToNextAttack = float.Parse(time.ToString());
		if(TimeToNextAttack < 0)
			TimeToNextAttack = 0;

		inputs[5] = double.Parse(inputs[5].ToString());
		// Each level cuts a sixty-fifth of the base reload time. For example, base 2 at level 14
		// gives 2 - 13*2/65 = 1.6.
		double reload=System.Math.Round((double)inputs[5] - (Level - 1) * (double)inputs[5] / 65d,1);
		ReloadTime = float.Parse(reload.ToString());
		if(ReloadTime < 0)
			ReloadTime = 0;

		mBulletCurrent = BulletMax;
		mSpeed = (float)inputs[1];
		mRange = (float)inputs[3];
		mPenetration = (bool)inputs[7];
		mDiffusion = (bool)inputs[8];
		mWeaponType = (WeaponType)(int)inputs[9];

		animShot = GetComponent<Animator>();
		MyTransform.localScale = Vector3.one;
		// Needs a child named Gun that carries a tk2dSpriteAnimator.
		CurrentAnimator = Utilizer.FindChildByName(MyTransform, "Gun").GetComponent<tk2dSpriteAnimator>();
	}

	/// <summary>
	/// parentTransform is cached once here and is the object the enemy branch of Update rotates.
	/// </summary>
	public virtual void Init(CharacterEntity character,WeaponType weaponType)
	{
		myTransform = transform;
		parentTransform = myTransform.parent;
		CurrentCharacter = character;
		CurrentCharacterType = character.CurrentCharacterType;
		mWeaponType = weaponType;
		InitData(WeaponDataTemp.GetWeaponData(weaponType));
	}
	
	public virtual bool ChangeWeapon()
	{
		MasterAudio.StopBus("Weapon_Idle");
		return true;
	}
	
	public virtual void Reset()
	{
		if(CurrentAnimator != null)
		{
			CurrentAnimator.StopAndResetFrame();
		}
	}
	
	public virtual void PlayAttackSound()
	{
		AudioManager.Instance.PlayWeaponAttackSound(CurrentWeaponType);
	}
	
	/// <summary>
	/// Only enemies and hostages reload automatically when they shoot with an empty magazine.
	/// </summary>
	public virtual void CreateBullet(Vector2 posEnd)
	{
		if(CurrentCharacterType == CharacterType.ENEMY || CurrentCharacterType == CharacterType.HOSTAGE)
		{
			if(BulletCurrent < 1 && !IsReloading)
			{
				ReloadAuto();
			}
		}
	}
	
	/// <summary>
	/// Skips targets at 0 HP or below. Damage is half the attack minus a quarter of the defence,
	/// and a Player target takes a fifth of that. For example, attack 40 against defence 8 gives 18
	/// to an Enemy or 3.6 to the Player. Other tags take 0.
	/// </summary>
	public virtual void Hit(CharacterEntity targetCharacter)
	{
		if(targetCharacter != null)
		{
			if(targetCharacter.CurrentHp <= 0)
			{
				return;
			}
			
			float damage = 0;
			
			if(targetCharacter.tag.Equals("Player"))
			{
				damage = (Attack / 2.0f - targetCharacter.Defence / 4.0f) / 5;
			}
			else if(targetCharacter.tag.Equals("Enemy"))
			{
				damage = Attack / 2.0f - targetCharacter.Defence / 4.0f;
			}
			
			targetCharacter.GetHit(damage);
		}
	}
	
	
	/// <summary>
	/// Enemy weapons face Target, mirrored by side with y fixed at 180. For players,
	/// ElapsedTimeToNextAttack counts up. Once it passes timeToNormalDirection, the parent's tilt
	/// is cleared. AnimationShot resets the counter, so the gun holds its aim for that long after
	/// each shot.
	/// </summary>
	public virtual void Update()
	{
		if(CurrentCharacterType == CharacterType.ENEMY)
		{
			if(MyTransform.parent.position.x > Target.position.x)
			{
				parentTransform.eulerAngles = new Vector3(0,180,-Mathf.Atan2(parentTransform.position.y - Target.position.y,
				                                                             parentTransform.position.x - Target.position.x) * Mathf.Rad2Deg);
				
			}
			else
			{
				parentTransform.eulerAngles = new Vector3(0,180,Mathf.Atan2(parentTransform.position.y - Target.position.y,
				                                                            parentTransform.position.x - Target.position.x) * Mathf.Rad2Deg + 180);
				
			}
		}
		
		if(CurrentCharacterType == CharacterType.PLAYER && CharacterManager.Instance.player.CurrentActionType != ActionType.DIED)
		{
			if(ElapsedTimeToNextAttack > timeToNormalDirection)
			{
				ElapsedTimeToNextAttack = 0;
				MyTransform.parent.eulerAngles = new Vector3( 0, MyTransform.parent.eulerAngles.y, 0);
			}
			else
			{
				ElapsedTimeToNextAttack+=Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Flips y by side. For example, a target directly to the right at equal height gives atan2(0,
	/// negative) = 180, and 180 - 180 = 0, so the gun is level.
	/// </summary>
	public virtual void UpdateEulerAngles(Vector3 targetPosPixel)
	{
		Vector3 myPos = MyTransform.position;
		if(myPos.x > targetPosPixel.x)
		{
			MyTransform.parent.eulerAngles = new Vector3(0, 180 , -Mathf.Atan2(myPos.y - targetPosPixel.y, myPos.x - targetPosPixel.x) * Mathf.Rad2Deg);
			
		}
		else
		{
			MyTransform.parent.eulerAngles = new Vector3(0, 0, Mathf.Atan2(myPos.y - targetPosPixel.y, myPos.x - targetPosPixel.x) * Mathf.Rad2Deg - 180);
		}
	}
	
	public virtual void ReloadAnimation()
	{
		if(CurrentCharacter.CurrentCharacterType == CharacterType.PLAYER)
		{
			AudioManager.Instance.PlayReloadSound(mWeaponType);
		}
		MyTransform.parent.localEulerAngles = Vector2.zero;
		CurrentAnimator.Play("Reload");
	}
	
	/// <summary>
	/// After ReloadTime seconds, ReloadAutoFinish clears the flag, and the IsReloading setter
	/// refills the magazine.
	/// </summary>
	public void ReloadAuto()
	{
		IsReloading = true;
		ReloadAnimation();
		Invoke("ReloadAutoFinish",ReloadTime);
	}
	
	public void ReloadAutoFinish()
	{
		IsReloading = false;
	}
	
	public virtual void ReloadAnimationFinish()
	{
		CurrentAnimator.StopAndResetFrame();
	}
	
	public virtual void HandleWhenPlayerDied()
	{
		Hashtable args = iTween.Hash("z",-30f,"easetype",iTween.EaseType.easeOutElastic,"time",.5f);
		iTween.RotateTo(gameObject,args);
	}
	
	
	/// <summary>
	/// Starts the shot cooldown, resets the idle-aim timer and replays Shot from frame 0. After
	/// TimeToNextAttack seconds, VibratingFinish clears the cooldown.
	/// </summary>
	protected virtual void AnimationShot()
	{
		IsVibrating = true;
		ElapsedTimeToNextAttack = 0f;
		animShot.Play("Shot",-1,0);
		Invoke("VibratingFinish",TimeToNextAttack);
	}
	
	protected void VibratingFinish()
	{
		IsVibrating = false;
	}
	
	/// <summary>
	/// Without an Animator, the change runs at once. Otherwise ChangeWeaponAction runs 0.12 s after
	/// the ChangeWeapon animation starts.
	/// </summary>
	public virtual void AnimationChangeWeapon()
	{
		IsVibrating = true;
		ElapsedTimeToNextAttack = 0f;
		MyTransform.parent.localEulerAngles = Vector2.zero;
		if(animShot == null)
		{
			ChangeWeaponAction();
		}
		else{
			animShot.Play("ChangeWeapon");
			Invoke("ChangeWeaponAction",0.12f);
		}
		IsChange = true;
	}

	/// <summary>
	/// Acts on the player's current weapon, which need not be this one. This object hides itself
	/// only when that weapon has a different type.
	/// </summary>
	protected void ChangeWeaponAction()
	{
		CharacterManager.Instance.player.CurrentWeapon.gameObject.SetActive(true);
		CharacterManager.Instance.player.CurrentWeapon.animator.StopAndResetFrame();
		CharacterManager.Instance.player.CurrentWeapon.ChangeWeapon ();
		CharacterManager.Instance.player.CurrentWeapon.IsChange = false;
		if (CharacterManager.Instance.player.CurrentWeapon.CurrentWeaponType != CurrentWeaponType) 
		{
			gameObject.SetActive (false);
		}
		MyTransform.localEulerAngles = Vector2.zero;
	}
	
	protected void ChangeWeaponFinish()
	{
		animShot.Play("ChangeWeaponFinish");
	}
	
	/// <summary>
	/// Spawns a pooled casing at the weapon. Players choose the eject side from their y rotation,
	/// enemies from the sign of their x scale. Other owners get no Init call.
	/// </summary>
	public virtual void CartoucheAction()
	{
		Cartouche = GameManager.Instance.cartouchePrefab.Spawn();
		Cartouche.transform.parent = CharacterManager.Instance.transform;
		Cartouche.transform.position = MyTransform.position;
		if(currentCharacter.CurrentCharacterType == CharacterType.PLAYER)
		{
			if(currentCharacter.transform.localEulerAngles.y > 0)
			{
				Cartouche.Init(false);
			}
			else
			{
				Cartouche.Init(true);
			}
		}
		else if(currentCharacter.CurrentCharacterType == CharacterType.ENEMY)
		{
			if (currentCharacter.transform.localScale.x > 0)
			{
				Cartouche.Init(false);
			}
			else
			{
				Cartouche.Init(true);
			}
		}
	}
}
