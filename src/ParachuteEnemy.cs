/*
 * An enemy that starts 20 units above the camera under a parachute with high drag, shoots from the
 * air, and moves toward the target only while ForceFollowPlayer is set. Reset restores the
 * parachute, rewinds the tweens for the discarded canopy and sets drag to 20. The first hit while
 * drag is still above 5 cuts the parachute, lowers drag to 5 and starts an air-time clock in
 * DoUpdate. The next collision turns that time into damage at 250 per second. The first collision
 * with the parachute still open swaps it for a temporary canopy that fades, scales and slides down
 * 3 units. Without ForceFollowPlayer, DoUpdate skips facing and movement and Attack ignores range.
 */
using UnityEngine;
using System.Collections;

public class ParachuteEnemy : BaseEnemy
{
    /// <summary>
    /// The attached parachute; hidden by DeleteParachute on any hit and by the first collision, and
    /// shown again by Reset.
    /// </summary>
    public GameObject parachute;
    /// <summary>
    /// Temporary canopy shown on landing and detached to the enemy's parent so it stays at the
    /// landing spot while its tweens play.
    /// </summary>
    public GameObject tempParachute;
    public TweenAlphaTk2d tweenAlpha;
    public TweenScale tweenScale;
    public TweenPosition tweenPosition;

    /// <summary>
    /// Seconds since the first hit in the air, counted in DoUpdate while isHitOnAir is set.
    /// </summary>
    private float elapsedTimeToGrounding;
    /// <summary>
    /// Set by the first hit under parachute drag; the next collision clears it and applies the fall
    /// damage.
    /// </summary>
    private bool isHitOnAir;
    /// <summary>
    /// Latch so the canopy swap in OnCollisionEnter runs once per life; cleared in Reset.
    /// </summary>
    private bool inactiveParachute;

    /// <summary>
    /// Read from the temporary canopy's local position only on a Reset where it is still zero, so
    /// it is captured at most once.
    /// </summary>
    private Vector3 orgParachutePos;

    public override void Init(params object[] inputs)
    {
        base.Init(inputs);

        CurrentEnemyType = EnemyType.PARACHUTE_ENEMY;
        CurrentActionType = ActionType.IDLE;
        DistanceToTarget = UnityEngine.Random.Range(20.0f, 30.0f);
        MinTimeAttack = 1.5f;
        MaxTimeAttack = 3.0f;
        TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);
        Speed = 800.0f;
        OrgSpeed = Speed;
        CurrentHp = MaxHP = 95.0f;
        Defence = 10.0f;
        Diffusion = true;
        Money = 30;

        // Places the enemy 35 units right of and 20 units above the camera's local position,
        // closer and higher than the ground enemies.
        transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 35.0f, 
                GameManager.Instance.gameCamera.transform.localPosition.y + 20.0f, transform.localPosition.z);

        int distancePlayerCanRun = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(distancePlayerCanRun);

        IsInited = true;
    }

    public override void Reset()
    {
        base.Reset();

        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        // A drag of 20 is what GetShootAtContact checks against its limit of 5 to tell an
        // untouched parachute fall.
        rigidbody.drag = 20.0f;

        if (parachute != null)
        {
            if (!parachute.activeSelf)
            {
                parachute.SetActive(true);
            }
        }
        
        // Rewinding the three canopy tweens lets the landing animation play again after the enemy
        // is reused.
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();
        tweenPosition.ResetToBeginning();

        tempParachute.transform.localEulerAngles = Vector3.zero;

        if (orgParachutePos == Vector3.zero)
        {
            orgParachutePos = tempParachute.transform.localPosition;
        }

        inactiveParachute = false;
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        // The air-time clock runs before the ForceFollowPlayer check, so fall time accumulates
        // either way.
        if (isHitOnAir)
        {
            elapsedTimeToGrounding += Time.deltaTime;
        }

        // Without ForceFollowPlayer the enemy neither turns nor moves; the switch below repeats
        // this check.
        if (!ForceFollowPlayer)
        {
            return;
        }
        

        if (MyTransform.position.x > TargetTransform.position.x)
        {
            MyTransform.localScale = new Vector3(1.0f, MyTransform.localScale.y, MyTransform.localScale.z);

            if (HpBar.gameObject.activeSelf)
            {
                if (HpBar.localScale.x != 1.0f)
                {
                    HpBar.localScale = new Vector2(1.0f, HpBar.localScale.y);
                }
            }
        }
        else
        {
            MyTransform.localScale = new Vector3(-1.0f, MyTransform.localScale.y, MyTransform.localScale.z);

            if (HpBar.gameObject.activeSelf)
            {
                if (HpBar.localScale.x != -1.0f)
                {
                    HpBar.localScale = new Vector2(-1.0f, HpBar.localScale.y);
                }
            }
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

    public override void Attack()
    {
        base.Attack();

        // With ForceFollowPlayer off the range check is skipped and the enemy fires from any
        // distance.
        if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget && ForceFollowPlayer)
        {
            return;
        }

        // No weapon means no firing and no timer progress.
        if(CurrentWeapon == null)
        {
            return;
        }

        if (ElapsedTimeToNextShoot > TimeToNextShoot)
        {
            ElapsedTimeToNextShoot = 0.0f;

            Vector3 playerPos = TargetTransform.position;
            // Aim jitter: y is drawn within 2 units either side of the target's y, with z set to
            // 0.
            playerPos = new Vector2(playerPos.x, UnityEngine.Random.Range(playerPos.y - 2.0f, playerPos.y + 2.0f));
            CurrentWeapon.CreateBullet(playerPos);

            TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack); 
        }
        else
        {
            ElapsedTimeToNextShoot += UnityEngine.Time.deltaTime;
        }
    }

    public override void Died()
    {
        base.Died();

        // A Unity object tests false when null or destroyed, so a missing weapon is skipped; the
        // bar is hidden and animation stopped before IEDie begins.
        if (CurrentWeapon)
            CurrentWeapon.gameObject.SetActive(false);
        HpBar.gameObject.SetActive(false);
        CurrentAnimator.Stop();

        StartCoroutine(IEDie());
    }

    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        base.GetShootAtContact(damage, contactPoint);

        if (CurrentActionType == ActionType.DIED)
        {
            return;
        }

        if (CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUN_FORWARD || 
                CurrentActionType == ActionType.RUN_BACK)
        {
            IsHit = true;
            CurrentActionType = ActionType.IDLE;
            // A contact more than 0.06 above the body's local y plays the headshot clip.
            if (contactPoint.y - MyTransform.localPosition.y > 0.06f)
            {
                CurrentAnimator.Play("Headshot");
            }
            else
            {
                CurrentAnimator.Play("Hit");
            }
            CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
        }

        // Any hit removes the parachute. Only the first hit in the air, under the parachute's drag
        // of 20, lowers drag and starts the air-time clock from zero; later hits, and hits after
        // landing (drag 0), skip this.
        DeleteParachute();
        if (MyRigidbody.drag > 5.0f)
        {
            MyRigidbody.drag = 5.0f;
            isHitOnAir = true;
            elapsedTimeToGrounding = 0.0f;
        }

        CurrentHp -= damage;

        HpBar.gameObject.SetActive(true);
        // The clip rect x is CurrentHp / MaxHP - 1, e.g. 19 of 95 health gives -0.8.
        HpBarContent.ClipRect = new Rect((CurrentHp / MaxHP) - 1.0f, 0.0f, 1.0f, 1.0f);

        if (CurrentHp <= 0.0f)
        {
            CurrentActionType = ActionType.DIED;
        }
    }

    public override ActionType CurrentActionType
    {
        get { return base.CurrentActionType; }
        set
        {
            if (base.CurrentActionType != value)
            {
                base.CurrentActionType = value;
                switch (base.CurrentActionType)
                {
                    case ActionType.IDLE:
                    case ActionType.FREEZE:
                        CurrentAnimator.Stop();

                        // The still frame is sprite 7 while following and sprite 20 otherwise.
                        if (ForceFollowPlayer)
                        {
                            if (AvatarSprite.spriteId != 7)
                            {
                                AvatarSprite.SetSprite(7);
                            }
                        }
                        else
                        {
                            if (AvatarSprite.spriteId != 20)
                            {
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
                }
            }
        }
    }
    
    public override void MoveByAI()
    {
        base.MoveByAI();

        // Within range the enemy stops and goes IDLE, which shows the still frame.
        if (CurrentDistanceToTarget <= DistanceToTarget)
        {
            CurrentActionType = ActionType.IDLE;
        }
    }

    public override void InitWeapon()
    {
        // A weapon is built only once, and base.InitWeapon runs before the choice.
        if (CurrentWeapon == null)
        {
            base.InitWeapon();

            Transform weaponParent = Utilizer.FindChildByName(MyTransform, "Weapon");
            GameObject go;
            // The integer Range excludes 3, so pistol, machine gun and shotgun each come up with
            // equal chance.
            int random = UnityEngine.Random.Range(0, 3);
            switch(random)
            {
                case 0:
                    go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/PISTOL")) as GameObject;
                    CurrentWeapon = go.GetComponent<WeaponBase>();
                    go.transform.parent = weaponParent;
                    go.transform.localPosition = Vector3.zero;
                    CurrentWeapon.Init(this, WeaponType.PISTOL);  
                    break;
                case 1:
                    go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/MACHINEGUN")) as GameObject;
                    CurrentWeapon = go.GetComponent<WeaponBase>();
                    go.transform.parent = weaponParent;
                    go.transform.localPosition = Vector3.zero;
                    CurrentWeapon.Init(this, WeaponType.MACHINEGUN);   
                    break;
                case 2:
                    go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/SHOTGUN")) as GameObject;
                    CurrentWeapon = go.GetComponent<WeaponBase>();
                    go.transform.parent = weaponParent;
                    go.transform.localPosition = Vector3.zero;
                    CurrentWeapon.Init(this, WeaponType.SHOTGUN);   
                    break;
                default:
                    go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/PISTOL")) as GameObject;
                    CurrentWeapon = go.GetComponent<WeaponBase>();
                    go.transform.parent = weaponParent;
                    go.transform.localPosition = Vector3.zero;
                    CurrentWeapon.Init(this, WeaponType.PISTOL);  
                    break;
            }

            CurrentWeapon.ChangeWeapon();
        }
    }
    
    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
        
        // Runs on the first collision while the parachute is open: the real parachute is hidden
        // and the temporary one detached with its collider off, so it takes part in no further
        // collisions.
        if (parachute != null && parachute.activeSelf && !inactiveParachute)
        {
            inactiveParachute = true;

            parachute.SetActive(false);
            tempParachute.SetActive(true);
            tempParachute.transform.parent = MyTransform.parent;

            // The slide runs from the enemy's local position at contact to 3 units below it.
            tweenPosition.from = MyTransform.localPosition;
            tweenPosition.to = MyTransform.localPosition + new Vector3(0.0f, -3.0f, 0.0f);

            tempParachute.GetComponent<MeshCollider>().enabled = false;
            tweenAlpha.enabled = true;
            tweenScale.enabled = true;
            tweenPosition.enabled = true;

            // Landing shows sprite 7, the still frame used while following.
            if (AvatarSprite.spriteId != 7)
            {
                AvatarSprite.SetSprite(7);
            }
        }

        if (isHitOnAir)
        {
            isHitOnAir = false;

            // Example: a hit 0.4 s before landing gives 0.4 × 250 = 100 damage, more than the full
            // 95 health; 0.2 s gives 50.
            float damage = elapsedTimeToGrounding * 250.0f;
            if (damage > 0.0f)
            {
                CurrentHp -= damage;

                HpBar.gameObject.SetActive(true);
                HpBarContent.ClipRect = new Rect((CurrentHp / MaxHP) - 1.0f, 0.0f, 1.0f, 1.0f);

                if (CurrentHp <= 0.0f)
                {
                    CurrentActionType = ActionType.DIED;
                }
            }
        }

        // On death, including a death from fall damage just above, the bar that was just shown is
        // hidden again.
        if (CurrentActionType == ActionType.DIED)
        {
            HpBar.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Hides only the attached parachute; drag, the temporary canopy and the latch are left alone.
    /// </summary>
    public void DeleteParachute()
    {
        if (parachute != null && parachute.activeSelf)
        {
            parachute.SetActive(false);
        }
    }

    /// <summary>
    /// Death sequence: fade on, z rotation freed, and a two-step tip away from the target to ±80
    /// then ±90 degrees.
    /// </summary>
    private IEnumerator IEDie()
    {
        TweenAlphaBody.enabled = true;

        AvatarSprite.SetSprite("E_die");
        MyRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
            RigidbodyConstraints.FreezePositionZ;
        Hashtable rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -80.0f : 80.0f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
        iTween.RotateTo(this.gameObject, rotateOption);
        yield return new WaitForSeconds(0.2f);
        AvatarSprite.SetSprite("E_die_2");
        rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -90.0f : 90.0f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
        iTween.RotateTo(this.gameObject, rotateOption);
        // While following, the body is frozen at 0.4 s and removed at 1.4 s; otherwise it is never
        // frozen and is removed after the same 1.4 s.
        if (ForceFollowPlayer)
        {
            yield return new WaitForSeconds(0.2f);
            MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            yield return new WaitForSeconds(1.2f);
        }

        // Before removal, x of NearestIdlePosition is zeroed while the current y and z are kept.
        NearestIdlePosition = new Vector3(0.0f, MyTransform.position.y, MyTransform.position.z);

        CharacterManager.Instance.DeleteEnemy(this);
    }
    
    /// <summary>
    /// Hides the temporary canopy without moving it back under the enemy; Reset only rewinds its
    /// tweens and rotation and does not reparent it.
    /// </summary>
    public void InActiveParachute()
    {
        tempParachute.SetActive(false);
    }
}
