/*
 * Controls a hostage that starts caged and, once Rescue frees it, follows the player, shoots the
 * nearest enemy and runs home when it is weak. Rescue registers it with CharacterManager and sends
 * the lowest-HP hostage home when 10 are already listed. A hostage flagged isMe runs home at once,
 * while the others fight until their HP reaches zero. ForceGoHome then takes the hostage off the
 * manager's list, and Update destroys it once it falls 50 units behind the player. Animations
 * follow the CurrentActionType setter, which plays a clip only when the action changes.
 */
using UnityEngine;

public class Hostage : CharacterEntity
{
	public Transform orgWeapon;
    public Transform handTransform;
    public GameObject info;
    public UILabel lbName;
    public UILabel lbScore;
    public tk2dClippedSprite hpBarContent;
    public Transform hpBar;
    private Transform playerTransform;
    private Vector3 targetPosition;
    private CharacterEntity targetEnemy;
    private BetterList<BaseEnemy> listEnemies;
    private float timeToNextShoot;
    private float elapsedTimeToNextShoot;
    private bool isFreedom;
    private bool isMe;
    private bool isWeak;

    public bool IsMe
    {
        get
        {
            return isMe;
        }
        set
        {
            isMe = value;
        }
    }

    public bool IsWeak
    {
        get
        {
            return isWeak;
        }
        set
        {
            isWeak = value;
        }
    }

    void Start ()
    {
        // Init comes from CharacterEntity and runs before the fields below are set; IsInited is
        // set last.
        Init(null);

        playerTransform = CharacterManager.Instance.player.transform;
        Speed = 1050.0f;
        OrgSpeed = Speed;
        CurrentCharacterType = CharacterType.HOSTAGE;
        listEnemies = CharacterManager.Instance.ListEnemies;
        isFreedom = false;

        CurrentHp = MaxHP = 20;

        IsInited = true;
    }

    void Update () 
    {
    	base.DoUpdate ();

        if(isFreedom)
        {
            // Hostages that are isMe or weak ignore enemies and only run left.
            if(isMe || IsWeak)
            {
                GoHome();
            }
            else
            {
                FindEnemy();
                Attack();

                switch(CurrentActionType)
                {
                    case ActionType.IDLE:
                        Idle();
                        break;
                    case ActionType.RUN_FORWARD:
                        Move();
                        break;
                }
            }
        }

        // This check runs even before rescue, but it only matters for weak hostages, which have
        // been sent home.
        if(transform.position.x < playerTransform.position.x - 50 && IsWeak)
        {
            Destroy(gameObject);
        }
    }

    private void Move()
    {
        if(Vector3.Distance(transform.position, targetPosition) > 0.5f)
        {
            // If the hostage has left the screen on the left, it gets a new target 5 to 20 units
            // ahead of the player and runs right to catch up.
            if(GameManager.Instance.gameCamera.WorldToScreenPoint(transform.position).x <= 0)
            {
                CurrentActionType = ActionType.RUN_FORWARD;
                targetPosition = new Vector3(playerTransform.position.x + Random.Range(5.0f, 20.0f), playerTransform.position.y, playerTransform.position.z);
                // Velocity is Speed times the fixed step; with Speed 1050 and a step of 0.02 s
                // this is 21 units per second. The vertical speed is kept so gravity still
                // applies.
                MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }

            if(transform.position.x > targetPosition.x + 0.5f)
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
                MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }
            else if(transform.position.x < targetPosition.x - 0.5f)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
                MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }
            else
            {
                // Within 0.5 units of the target on x, the hostage counts as arrived even if the
                // 3D distance is larger.
                CurrentActionType = ActionType.IDLE;
            }
        }
        else
        {
            CurrentActionType = ActionType.IDLE;
        }
    }

    private void Idle()
    {
        // The hostage only starts moving again while the player is moving, and then picks a spot
        // up to 15 units on either side of the player.
        if(CharacterManager.Instance.player.CurrentActionType == ActionType.RUN_BACK 
           || CharacterManager.Instance.player.CurrentActionType == ActionType.RUN_FORWARD
           || CharacterManager.Instance.player.CurrentActionType == ActionType.RUSH)
        {
            targetPosition = new Vector3(playerTransform.position.x + Random.Range(-15.0f, 15.0f)
                , playerTransform.position.y, playerTransform.position.z);
            CurrentActionType = ActionType.RUN_FORWARD;
        }
        
    }

    public override void Attack ()
    {
    	base.Attack ();

        if(targetEnemy != null)
        {
            // timeToNextShoot starts at 0, so the first shot comes one frame after a target is
            // found; later shots come every 2 seconds.
            if(elapsedTimeToNextShoot > timeToNextShoot)
            {
                elapsedTimeToNextShoot = 0;

                // The hostage turns to face the enemy, with a 180 degree yaw when the enemy is on
                // its left.
                if(transform.position.x > targetEnemy.transform.position.x)
                {
                        transform.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                }

                CurrentWeapon.CreateBullet(targetEnemy.transform.position);
                timeToNextShoot = 2;
            }
            else
            {
                elapsedTimeToNextShoot += Time.deltaTime;
            }
        }
    }

    private void FindEnemy()
    {
        // A new target is searched only when there is none or the current one has no HP left.
        if(targetEnemy == null || (targetEnemy != null && targetEnemy.CurrentHp <= 0))
        {
            int index = 0;
            // The nearest of the following enemies after the first replaces it.
            for(int i = 0; i < listEnemies.size - 1; i ++)
            {
                // The enemy at index 0 is the starting choice even if it is not ForceFollowPlayer;
                // later enemies replace it only when they are closer and follow the player.
                if(listEnemies[i + 1].ForceFollowPlayer && Vector2.Distance(transform.position, listEnemies[index].transform.position) > Vector2.Distance(transform.position, listEnemies[i + 1].transform.position))
                    {
                    index = i + 1;
                }
            }

            // With an empty list this is false, so targetEnemy stays as it was.
            if(index < listEnemies.size)
            {
                targetEnemy = listEnemies[index];
            }
        }
    }

    public void Rescue()
    {
        AudioManager.Instance.PlayEffectSound(SoundEffectType.OPEN_JAIL);
        // When 10 hostages are listed, the one with the lowest HP goes home first. On a tie the
        // earliest in the list is chosen, because the comparison is strict.
        if(CharacterManager.Instance.ListHostage.size == 10)
        {
            CharacterEntity weakestHostage = CharacterManager.Instance.ListHostage[0];
            foreach(CharacterEntity hostage in CharacterManager.Instance.ListHostage)
            {
                if(hostage.CurrentHp < weakestHostage.CurrentHp)
                {
                    weakestHostage = hostage;
                }
            }

            (weakestHostage as Hostage).ForceGoHome();
        }
        
        isFreedom = true;
        RewardForPlayer();
        if(!IsMe)
        {
            // The info object is parented to the hostage and placed 8 units above it, so it
            // follows the hostage from now on.
            info.transform.parent = transform;
            info.transform.position = new Vector3(info.transform.position.x, transform.position.y + 8, info.transform.position.z);
        }

        CurrentActionType = ActionType.RUN_FORWARD;
        // The hostage takes the player's layer from here on.
        gameObject.layer = playerTransform.gameObject.layer;

        Transform arrow = Utilizer.FindChildByName(info.transform, "Arrow");
        arrow.Rotate(new Vector3(0, 0, -90));
        arrow.localPosition = new Vector3(0, -50, arrow.localPosition.z);
        arrow.GetComponent<AnimationBlinking>().Play();

        lbName.gameObject.SetActive(false);
        lbScore.gameObject.SetActive(false);

        // Only hostages that stay to fight get a weapon and a spot 5 to 20 units ahead of the
        // player; an isMe hostage turns left and runs.
        if(!isMe)
        {
            InitWeapon();
            targetPosition = new Vector3(playerTransform.position.x + Random.Range(5.0f, 20.0f), playerTransform.position.y, playerTransform.position.z);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
            CurrentAnimator.Play("Run");
        }

        CharacterManager.Instance.AddHostage(this);
    }

    public override void GetShootAtContact (float damage, Vector3 contactPoint)
    {
        // Before rescue, and while going home, hits are ignored completely.
        if(isFreedom == false || isMe || IsWeak)
        {
            return;
        }

        base.GetShootAtContact (damage, contactPoint);

        // Hit interrupts idle or movement; HitCompleteDelegate returns the hostage to Idle when
        // the clip ends.
        if(CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUSH 
           || CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK)
        {
            CurrentActionType = ActionType.IDLE;
            CurrentAnimator.Play("Hit");
            CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
        }

        CurrentHp -= damage;
        if(CurrentHp <= 0)
        {
            // At zero HP the hostage is sent home instead of dying.
            ForceGoHome();
        }
        else
        {
            hpBar.gameObject.SetActive(true);
            // The clip rect is shifted left by the lost fraction; at 10 of 20 HP it starts at x =
            // -0.5.
            hpBarContent.ClipRect = new Rect((CurrentHp/MaxHP)-1, 0, 1, 1);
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
            // Assigning the same action again does nothing, so a running animation is not
            // restarted every frame.
            if(base.CurrentActionType != value)
            {
                base.CurrentActionType = value;

                switch(base.CurrentActionType)
                {
                    case ActionType.RUN_FORWARD:
                        CurrentAnimator.Play("Run");
                        break;
                    case ActionType.IDLE:
                        CurrentAnimator.Play("Idle");
                        break;
                    default:
                        CurrentAnimator.Play("Idle");
                        break;
                }
            }
        }
    }

    private void InitWeapon()
    {
		orgWeapon.gameObject.SetActive(false);
        GameObject weaponObject = null;

        // Random.Range(0, 100) gives 0 to 99. Values 0 to 90 (91 of 100) give a pistol, 91 to 95
        // (5) give a machine gun, and 96 to 99 (4) give a shotgun.
        int random = Random.Range(0, 100);

        if(random <= 90)
        {
			weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/PISTOL")) as GameObject;
            CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
            weaponObject.transform.parent = handTransform;
            weaponObject.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.PISTOL);
        }
        else if(random <= 95 && random > 90)
        {
			weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/MACHINEGUN")) as GameObject;
            CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
            weaponObject.transform.parent = handTransform;
            weaponObject.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.MACHINEGUN);
        }
        else
        {
			weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/SHOTGUN")) as GameObject;
			CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
			weaponObject.transform.parent = handTransform;
			weaponObject.transform.localPosition = Vector3.zero;
			CurrentWeapon.Init(this, WeaponType.SHOTGUN);
        }

        weaponObject.transform.parent = handTransform;
        weaponObject.transform.localPosition = Vector3.zero;
        CurrentWeapon.ChangeWeapon();
    }

    private void RewardForPlayer()
    {
        // Each rescue heals the player by 20 HP.
        CharacterManager.Instance.player.RecoveryHp(20);
    }

    private void GoHome()
    {
        MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
    }

    private void HitCompleteDelegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) 
    {
        // The callback is cleared so it runs once per Hit animation.
        CurrentAnimator.AnimationCompleted = null;
        CurrentAnimator.Play("Idle");
    }

    private void ForceGoHome()
    {
        // IsWeak makes Update run the hostage left and later destroy it, and makes
        // GetShootAtContact ignore further hits.
        IsWeak = true;
        CharacterManager.Instance.DeleteHostage(this);
        CurrentActionType = ActionType.RUN_FORWARD;
        if(CurrentWeapon != null)
        {
            Destroy(CurrentWeapon.gameObject);
        }
        // The picked-up weapon is destroyed and the original hand weapon is shown again.
        orgWeapon.gameObject.SetActive(true);
        transform.localEulerAngles = new Vector3(0, 180, 0);
        // The explicit Play is needed because the setter above plays Run only if the action
        // actually changed.
        CurrentAnimator.Play("Run");
        hpBar.gameObject.SetActive(false);
    }
}
