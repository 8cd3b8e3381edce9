/*
 * An enemy that appears ahead of the camera, closes in through the base movement AI until it is
 * inside a randomly drawn range of its target, then fires a machine gun at random intervals while
 * turned toward the target. Init sets fixed stats and must finish before the update loop relies on
 * IsInited. DoUpdate mirrors the body and health bar toward the target and drives movement, and
 * Attack runs the firing timer. GetShootAtContact plays hit animations, shrinks the health bar and
 * sets DIED at zero health. The CurrentActionType setter turns DIED into Died and the IEDie
 * coroutine, which topples the body and then removes the enemy.
 */
using UnityEngine;
using System.Collections;

public class MachineEnemy : BaseEnemy {

    public override void Init(params object[] inputs)
    {
        base.Init(inputs);
        
        CurrentEnemyType = EnemyType.MACHINE_GUN_ENEMY;
        CurrentActionType = ActionType.RUN_FORWARD;
        // Stopping and firing range is drawn once per spawn between 20 and 30 units; MoveByAI
        // stops at it and Attack fires only inside it.
        DistanceToTarget = UnityEngine.Random.Range(20.0f, 30.0f);
        MinTimeAttack = 1.0f;
        MaxTimeAttack = 3.0f;
        // The first shot delay comes from the same 1 to 3 second window that every later shot
        // redraws from.
        TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);
        Speed = 800.0f;
        OrgSpeed = Speed;
        // Both values start at 95, and the health bar's fill is derived from CurrentHp / MaxHP.
        CurrentHp = MaxHP = 95.0f;
        Defence = 10.0f;
        Diffusion = true;
        Money = 15;

        // Places the enemy 85 units right of and 10 units above the camera's local position,
        // keeping its own z.
        transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85.0f, GameManager.Instance.gameCamera.transform.localPosition.y + 10.0f, transform.localPosition.z);

        // inputs[0] must hold a boxed int; any other type, or an empty array, throws here after
        // the stats are set, so IsInited stays false.
        int distancePlayerCanRun = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(distancePlayerCanRun);

        IsInited = true;
    }

    public override void Reset()
    {
        base.Reset();
        
        // All rotation is frozen and z is fixed, so the body stays upright on the play plane until
        // IEDie frees z rotation.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        rigidbody.drag = 10.0f;
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        // Facing: x scale is +1 while the enemy is right of its target and -1 otherwise; the
        // health bar takes the same sign, and the checks skip writes when it already has it.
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

        // Movement runs only in IDLE, RUN_FORWARD and FREEZE and only with ForceFollowPlayer set;
        // JUMP and DIED get no AI step.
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

        // Out of range returns before the timer advances, so the elapsed time pauses rather than
        // resets.
        if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget)
        {
            return;
        }

        // Example: with TimeToNextShoot at 2.0 and frames of about 0.0167 s, roughly 120 in-range
        // calls pass before a shot; the firing call adds no time, resets the clock and draws a new
        // 1 to 3 s delay.
        if (ElapsedTimeToNextShoot > TimeToNextShoot)
        {
            ElapsedTimeToNextShoot = 0.0f;

            CurrentWeapon.CreateBullet(TargetTransform.position);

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

        StartCoroutine(IEDie());
    }

    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        base.GetShootAtContact(damage, contactPoint);

        // Once dead, further hits change nothing here.
        if (CurrentActionType == ActionType.DIED)
        {
            return;
        }

        // Only idle and running states react with an animation; a hit in FREEZE or JUMP still
        // deals damage below.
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

        CurrentHp -= damage;

        HpBar.gameObject.SetActive(true);
        // Example: 47.5 of 95 health gives x = -0.5, shifting the clip rect by half its width;
        // full health gives 0.
        HpBarContent.ClipRect = new Rect((CurrentHp / MaxHP) - 1.0f, 0.0f, 1.0f, 1.0f);

        // Health can go below zero; the setter acts only on a change, so Died runs once and the
        // early return blocks later hits.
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
            // Re-assigning the current state is ignored, so animations are not restarted every
            // frame.
            if (base.CurrentActionType != value)
            {
                base.CurrentActionType = value;
                switch (base.CurrentActionType)
                {
                    case ActionType.IDLE:
                    case ActionType.FREEZE:
                        CurrentAnimator.Stop();
                        // Sprite id 7 is the still frame for idle and freeze, written only when a
                        // different sprite is showing.
                        if (AvatarSprite.spriteId != 7)
                        {
                            AvatarSprite.SetSprite(7);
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

        // After the base movement step, reaching the drawn range switches to IDLE, which stops the
        // run animation.
        if (CurrentDistanceToTarget <= DistanceToTarget)
        {
            CurrentActionType = ActionType.IDLE;
        }
    }

    public override void InitWeapon()
    {
        // The gun is built only once; a reused enemy keeps its existing weapon.
        if (CurrentWeapon == null)
        {
            Transform weaponParent = Utilizer.FindChildByName(MyTransform, "Weapon");
            // The prefab is instantiated, parented under the child named Weapon and placed at zero
            // offset.
            GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/MachineGun")) as GameObject;
            CurrentWeapon = go.GetComponent<WeaponBase>();
            go.transform.parent = weaponParent;
            go.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.MACHINEGUN);   
        }
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
    }

    /// <summary>
    /// Death sequence: fade on, gun and bar hidden, z rotation freed, a two-step tip away from the
    /// target, a full freeze at 0.4 s and removal at 1.4 s.
    /// </summary>
    private IEnumerator IEDie()
    {
        TweenAlphaBody.enabled = true;
        CurrentWeapon.gameObject.SetActive(false);
        HpBar.gameObject.SetActive(false);

        CurrentAnimator.Stop();
        AvatarSprite.SetSprite("E_die");
        MyRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
            RigidbodyConstraints.FreezePositionZ;
        // Tips to -80 degrees about z when right of the target and +80 when left, with an elastic
        // ease over 0.4 s.
        Hashtable rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -80.0f : 80.0f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
        iTween.RotateTo(this.gameObject, rotateOption);
        yield return new WaitForSeconds(0.2f);
        AvatarSprite.SetSprite("E_die_2");
        rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -90.0f : 90.0f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
        iTween.RotateTo(this.gameObject, rotateOption);
        yield return new WaitForSeconds(0.2f);
        // Freezing all axes holds the fallen pose during the final second before deletion.
        MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        yield return new WaitForSeconds(1.0f);

        CharacterManager.Instance.DeleteEnemy(this);
    }
}
