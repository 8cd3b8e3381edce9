/*
 * Base for projectiles: InitData unpacks the weapon's stats, records the firer's tag and start
 * position, then calls the virtual BulletFly, which each subclass overrides to launch or resolve
 * the shot. For moving bullets, DontGoThroughThings sweeps rays over each step's movement and
 * routes what they meet to GetHit, GetHeadShot, shield handling or wall handling. The mStart flag
 * gates that sweep and is cleared whenever the bullet is handed to RemoveBullet. Damage compares
 * Attack against the target's Defence and is delivered through CharacterEntity.GetShootAtContact.
 */
using UnityEngine;

/// <summary>
/// Class BulletBase : controled all bullet
/// </summary>
public class BulletBase : MonoBehaviour 
{
	#region Customized properties of Bullet

	/// <summary>
	/// Occupied distance of the time flying
	/// </summary>
	private float mRangeMove = 1300;

	/// <summary>
	/// The range.
	/// </summary>
	private float mRange;
	
	/// <summary>
	/// The penetration.
	/// </summary>
	private bool mPenetration;
	
	/// <summary>
	/// The diffusion.
	/// </summary>
	/// 
	private bool mDiffusion;
	
	/// <summary>
	/// The speed.
	/// </summary>
	private float mSpeed;
	
	/// <summary>
	/// The attack.
	/// </summary>
	private int mAttack;

	/// <summary>
	/// The weapon fire.
	/// Tag of the character which fired the bullet
	/// </summary>
	private string weaponFire;

	/// <summary>
	/// The m head shot.
	/// </summary>
	private GameObject LblHeadshot;
	
	/// <summary>
	/// The bullet dust.
	/// </summary>
	private GameObject BulletDust;

	/// <summary>
	/// Start position of the weapon
	/// </summary>
	private Vector2 posStart;

	/// <summary>
	/// Finish position of the weapon
	/// </summary>
	private Vector3 mPosTarget;

	/// <summary>
	/// If <c>true</c> is start.
	/// </summary>
	private bool mStart;


	/// <summary>
	/// Current direction of bullet.
	/// </summary>
	private BulletDirection mDirection;

	/// <summary>
	/// The explode sound.
	/// </summary>
	public AudioSource explodeSound;
	
	/// <summary>
	/// The burn eff.
	/// </summary>
	private GameObject burnEff; 
	
	/// <summary>
	/// Layers the sweep rays in DontGoThroughThings test against; colliders on any other layer are
	/// never reported by the sweep.
	/// </summary>
	public LayerMask layerMask;

	/// <summary>
	/// Smallest half-extent of the collider, set in Awake; the sweep runs only for steps longer
	/// than this, and the squared copy lets that test skip a square root.
	/// </summary>
	private float					minimumExtent;
	private float 					sqrMinimumExtent;
	/// <summary>
	/// Rigidbody position at the end of the previous sweep; startPosition keeps the spawn position
	/// so untagged colliders are ignored until the bullet has moved once.
	/// </summary>
	private Vector3 				previousPosition;
	private Vector3 				startPosition;
	
	private Rigidbody myRigidbody;
	
	private Vector2 vDirection;

	public float skinWidth = 0.1f;

	#endregion

	#region properties
	
	/// <summary>
	/// PistolBullet and LaserBullet add a tenth of this to Speed: with the default 1300 and Speed
	/// 20, the launch speed is 20 + 130 = 150.
	/// </summary>
	public float RangeMove {
		get {
			return mRangeMove;
		}
		set{
			mRangeMove = value;
		}
	}

	public float Speed {
		get {
			return mSpeed;
		}
		set{
			mSpeed = value;
		}
	}
	
	public int Attack {
		get {
			return mAttack;
		}
		set{
			mAttack = value;
		}
	}
	
	public string WeaponFire
	{
		get{
			return weaponFire;
		}

	}

	public float Range {
		get {
			return mRange;
		}
		set{
			mRange = value;
		}
	}
	
	public bool Penetration {
		get {
			return mPenetration;
		}
		set{
			mPenetration = value;
		}
	}
	
	public bool Diffusion {
		get {
			return mDiffusion;
		}
		set{
			mDiffusion = value;
		}
	}
	
	public BulletDirection CurrentDirection {
		get {
			return mDirection;
		}
		set{
			mDirection = value;
		}
	}
	#endregion
	
	/// <summary>
	/// Inits the data.
	/// </summary>
	/// <param name="inputs">Inputs.</param>
	public virtual void InitData(params object[] inputs)
	{
		// Inputs must come in this order and boxed as exactly these types: int Attack, float
		// Speed, float range, bool penetration, bool diffusion, a Transform, a Vector2 target;
		// unboxing to another type throws InvalidCastException.
		Attack = (int)inputs[0];
		Speed  = (float)inputs[1];
		
		mRange 			= (float)inputs[2];
		
		mPenetration 	= (bool)inputs[3];
		
		mDiffusion 		= (bool)inputs[4];

		// The firer's tag comes from the great-grandparent of the passed Transform; hits on
		// colliders carrying this tag are skipped by the sweep and by the melee subclasses.
		weaponFire = ((Transform) inputs[5]).parent.parent.parent.tag;

		mPosTarget = (Vector2) inputs[6];

		// Start point kept in screen coordinates, so CalRange is meaningful only for screen-space
		// positions.
		posStart = GameManager.Instance.gameCamera.WorldToScreenPoint(transform.localPosition);
		
		// Cached before BulletFly runs because the overrides set MyRigidbody.velocity.
		myRigidbody = rigidbody;
		previousPosition = rigidbody.position;
		startPosition = previousPosition;

		BulletFly(mPosTarget);

		LblHeadshot = MyPrefabManager.GetCommonPrefabPath("LblHeadshot") as GameObject;
		BulletDust  = MyPrefabManager.GetCommonPrefabPath("BulletDust") as GameObject;

		// Set last so the sweep starts only after every field above is filled.
		mStart = true;
	}

	#region properties 
	public 	Rigidbody MyRigidbody {
		get {
			return myRigidbody;
		}
	}
	#endregion
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// For a collider with extents (0.2, 0.05, 0.5) this gives 0.05, and sqrMinimumExtent
		// becomes 0.0025.
		minimumExtent = Mathf.Min (Mathf.Min (collider.bounds.extents.x, collider.bounds.extents.y), collider.bounds.extents.z);
		sqrMinimumExtent = minimumExtent * minimumExtent;
	}
	/// <summary>
	/// Cals the range.
	/// </summary>
	/// <returns>The range.</returns>
	/// <param name="posFinish">Position finish.</param>
	public virtual float CalRange(Vector3 posFinish)
	{
		// Planar distance from the start point: start (100, 200) and finish (400, 600) give
		// sqrt(300² + 400²) = 500.
		float dx = posFinish.x - posStart.x;
		float dy = posFinish.y - posStart.y;
		return Mathf.Sqrt(dx * dx + dy * dy);
	}

	/// <summary>
	/// Gets the head shot.
	/// </summary>
	/// <param name="character">Character.</param>
	public virtual void GetHeadShot(CharacterEntity character)
	{
		if (character != null)
		{
			if (character.CurrentHp <= 0)
			{
				return;
			}

			ShowHeadShot();

			character.DetectDirectionOfAttack(CurrentDirection);

			// Headshots deal twice the body formula: Attack 100 against Defence 40 gives (50 - 10)
			// * 2 = 80.
			float attack = (Attack / 2.0f - character.Defence / 4.0f) * 2;
			if(attack < 0)
			{
				attack = 0;
			}
			character.IsHeadShot = true;
			
			character.GetShootAtContact(attack,transform.localPosition);
			
			// The bullet keeps flying only when it penetrates and the target also has Diffusion
			// set; otherwise the sweep stops and the bullet is removed.
			if(!mPenetration || !character.Diffusion)
			{
				mStart = false;
				RemoveBullet(character.transform);
			}
		}
	}

	/// <summary>
	/// Shows the head shot.
	/// </summary>
	public void ShowHeadShot()
	{
		GameObject headShot = (Instantiate(LblHeadshot)) as GameObject;
		headShot.transform.localPosition = transform.localPosition;
		headShot.SetActive(true);
	}

	/// <summary>
	/// Gets the hit.
	/// </summary>
	/// <param name="character">Character.</param>
	/// <param name="isBody">If set to <c>true</c> is body.</param>
	public virtual void GetHit(CharacterEntity character,bool isBody)
	{
		if (character != null)
		{
			if (character.CurrentHp <= 0)
			{
				return;
			}
			
			float attack = 0;
			
			character.DetectDirectionOfAttack(CurrentDirection);
			
			if(isBody)
			{
				// Body hits on "Player" are cut to a tenth: Attack 100, Defence 40 gives 4, while
				// the same hit on "Enemy" gives 40; other tags and non-body hits deal 0 but still
				// register contact.
				if(character.tag.Equals("Player"))
				{
					attack = (Attack / 2.0f - character.Defence / 4.0f) / 10;
				}
				else if(character.tag.Equals("Enemy"))
				{
					attack = Attack / 2.0f - character.Defence / 4.0f;
				}
				
			}

			// Clamps so a Defence above twice the Attack yields zero rather than negative damage.
			if(attack < 0)
			{
				attack = 0;
			}
			character.IsHeadShot = false;
			character.GetShootAtContact(attack,transform.localPosition);
			
			if(!mPenetration || !character.Diffusion)
			{
				mStart = false;
				RemoveBullet(character.transform);
			}
		}
	}

	/// <summary>
	/// Bullets the fly.
	/// </summary>
	/// <param name="mPosTarget">M position target.</param>
	public virtual void BulletFly(Vector3 mPosTarget)
	{}

	public virtual void PlayExplodeSound(WeaponType weaponType)
	{
		AudioManager.Instance.PlayExplodeSound(weaponType);
		
	}
	/// <summary>
	/// Donts the go through things.
	/// </summary>
	public virtual void DontGoThroughThings()
	{
		// Does nothing before InitData has finished or after the bullet was removed.
		if (!mStart || myRigidbody == null)
		{
			return;
		}
		
		Vector3 movementThisStep = myRigidbody.position - previousPosition;
		
		float movementSqrMagnitude = movementThisStep.sqrMagnitude;

		// A step with zero horizontal movement counts as right to left.
		if (movementThisStep.x > 0)
		{
			CurrentDirection = BulletDirection.LEFT_TO_RIGHT;
		}
		else 
		{
			CurrentDirection = BulletDirection.RIGHT_TO_LEFT;
		}
		
		// Short steps cannot skip over a collider as thick as the bullet, so only longer steps are
		// swept.
		if (movementSqrMagnitude > sqrMinimumExtent)
		{
			float movementMagnitude = Mathf.Sqrt (movementSqrMagnitude);
			RaycastHit[] hits = new RaycastHit[10];
			
			// The ray starts one step behind the last position and runs two steps long: a step of
			// 0.5 units casts from 0.5 behind, 1.0 long, covering the previous and current step.
			if (Physics.Raycast(previousPosition - movementThisStep,movementThisStep,out hits[0],movementMagnitude * 2,layerMask.value) && weaponFire != null)
			{// Layermax : PlayerNotice,Player,Enemy
				if(mPenetration)
				{
					// RaycastAll results are not sorted by distance, so hits are handled in the
					// order Unity returns them.
					RaycastHit[] allHits = Physics.RaycastAll(previousPosition - movementThisStep,movementThisStep,
					                                        movementMagnitude * 2,layerMask.value);
					foreach(RaycastHit hit in allHits)
					{
						// A bullet removed by an earlier hit of this step hits nothing more.
						if(!mStart)
							break;
						// Electric shields stop every bullet not fired by "Player", spawning the
						// energy effect on the shield.
						if(hit.collider.tag.Equals("ShieldElectric") && !weaponFire.Equals("Player"))
						{
							ShowEnergy(hit.collider.transform);
							mStart = false;
							RemoveBullet(hit.collider.transform);
						}
						else if(hit.collider.tag.Equals("Untagged") && previousPosition != startPosition )
						{// Untagged : Floor,Wall
							ShowBulletDust();
							mStart = false;
							RemoveBullet(hit.collider.transform);
						}
						else if(hit.collider.name.Equals("Parachute") && !weaponFire.Equals(hit.collider.transform.parent.tag))
						{
							// Parachute hits pass isBody false, so GetHit deals 0 damage but still
							// reports the contact and may remove the bullet.
							CharacterEntity character = hit.collider.transform.parent.GetComponent
								<CharacterEntity>();
							GetHit(character,false);
						}
						else if(hit.collider.tag.Equals("Head") && !weaponFire.Equals(hit.collider.transform.parent.tag))
						{
							CharacterEntity character = hit.collider.transform.parent.GetComponent
								<CharacterEntity>();
							GetHeadShot(character);
						}
						else if(!weaponFire.Equals(hit.collider.tag))
						{
							CharacterEntity character = hit.collider.GetComponent
								<CharacterEntity>();
							GetHit(character,true);
						}
					}
				}
				else 
				{
					// Without penetration, the loop breaks after the first character hit, so at
					// most one target is damaged per step.
					RaycastHit[] allHits = Physics.RaycastAll(previousPosition - movementThisStep,movementThisStep,
					                                        movementMagnitude * 2,layerMask.value);
					foreach(RaycastHit hit in allHits)
					{
						if(!mStart)
							break;
						if(hit.collider.tag.Equals("ShieldElectric") && !weaponFire.Equals("Player"))
						{
							ShowEnergy(hit.collider.transform);
							mStart = false;
							RemoveBullet(hit.collider.transform);
						}
						else if(hit.collider.tag.Equals("Untagged") && previousPosition != startPosition)
						{
							ShowBulletDust();
							mStart = false;
							RemoveBullet(hit.collider.transform);
						}
						else 
						{
							if(hit.collider.name.Equals("Parachute") && !weaponFire.Equals(hit.collider.transform.parent.tag))
							{
								CharacterEntity character = hit.collider.transform.parent.GetComponent
									<CharacterEntity>();
								GetHit(character,false);
								break;
							}
							else if(hit.collider.tag.Equals("Head") && !weaponFire.Equals(hit.collider.transform.parent.tag))
							{
								CharacterEntity character = hit.collider.transform.parent.GetComponent
									<CharacterEntity>();
								GetHeadShot(character);
								break;
							}
							else if(!weaponFire.Equals(hit.collider.tag))
							{
								CharacterEntity character = hit.collider.GetComponent
									<CharacterEntity>();
								GetHit(character,true);
								break;
							}
						}
					}
				}
			}
		}
		// Recorded after the checks so the next sweep measures from here.
		previousPosition = myRigidbody.position;
		// A bullet whose screen x leaves 0..Screen.width is removed; vertical position is not
		// checked.
		if(GameManager.Instance.gameCamera.WorldToScreenPoint(transform.position).x
			     > Screen.width || GameManager.Instance.gameCamera.WorldToScreenPoint(transform.position).x < 0)
		{
			mStart = false;
			RemoveBullet(null);
		}
	}

	/// <summary>
	/// Shows the bullet dust.
	/// </summary>
	public void ShowBulletDust()
	{
		GameObject dust = (Instantiate(BulletDust)) as GameObject;
		dust.transform.localPosition = transform.localPosition;
		dust.SetActive(true);
	}

	/// <summary>
	/// Shows the energy.
	/// </summary>
	/// <param name="targetEnergy">Target energy.</param>
	public void ShowEnergy(Transform targetEnergy)
	{
		// Spawned from the "Effect" pool as a child of the shield, with a random whole-degree z
		// rotation from 0 to 359.
		burnEff =  PathologicalGames.PoolManager.Pools ["Effect"].Spawn ("Energy",targetEnergy).gameObject;
		burnEff.transform.position = transform.position;
		burnEff.transform.localEulerAngles = new Vector3(0,0,Random.Range(0,360));
	}

	public virtual void RemoveBullet(Transform target)
	{
		// The target argument is ignored here; removal is delegated to BulletManager.
		BulletManager.Instance.RemoveBullet(this);
	}
}
