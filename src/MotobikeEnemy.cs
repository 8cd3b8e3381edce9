/*
 * A motorbike enemy that rides past its target, turns back once it is a set distance beyond it,
 * and shoots only while heading toward it. DoUpdate picks turns from the x gap to the target,
 * plays the action sound for the current state while on screen, deletes the enemy if it drops 10
 * units below the target, and calls MoveByAI. MoveByAI sets the horizontal velocity for the
 * current direction and holds the bike while ForceStop is set. Entering TURNING hides the weapon
 * and plays the turn animation, and TurnCompleteDelegate brings back RUN_FORWARD and the weapon.
 * In IEDie a separate rider sprite is detached to fall on its own before the enemy is deleted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MotobikeEnemy : BaseEnemy
{
    /// <summary>
    /// Wheel object, shown again by Reset and hidden partway through IEDie.
    /// </summary>
    public GameObject wheels;

    //bike
    public tk2dSprite enemyAvatar;
    /// <summary>
    /// True means heading left with negative x velocity; set true in Init and flipped by DoUpdate
    /// turns and by MoveByAI when stopped while heading right.
    /// </summary>
    private bool rightToLeftDirection;
    public bool RightToLeftDirection { get { return rightToLeftDirection; } }
    /// <summary>
    /// Drawn once per spawn between 7 and 15 units; DoUpdate turns at this distance left of the
    /// target and at twice it to the right.
    /// </summary>
    private float DistanceToTurning;
    /// <summary>
    /// Child transform whose local position Init copies into the rigidbody's centre of mass; it
    /// must be assigned or Init throws.
    /// </summary>
    public Transform centerOfMass;

    public override void Init(params object[] inputs)
    {
        base.Init(inputs);

        CurrentEnemyType = EnemyType.MOTOBIKE_ENEMY;
        CurrentActionType = ActionType.RUN_FORWARD;
        DistanceToTarget = UnityEngine.Random.Range(20.0f, 35.0f);
        // Unlike the foot enemies, OrgSpeed is not set here.
        DistanceToTurning = UnityEngine.Random.Range(7.0f, 15.0f);
        MinTimeAttack = 0.5f;
        MaxTimeAttack = 1.5f;
        TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);
        Speed = 960.0f;
        CurrentHp = MaxHP = 150.0f;
        Defence = 30.0f;
        Diffusion = true;
        Money = 20;

        // Places the bike 75 units right of and 10 units above the camera's local position.
        transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 75.0f, GameManager.Instance.gameCamera.transform.localPosition.y + 10.0f, transform.localPosition.z);

        int distancePlayerCanRun = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(distancePlayerCanRun);

        rightToLeftDirection = true;
        MyRigidbody.centerOfMass = centerOfMass.localPosition;

        IsInited = true;
    }

    public override void Reset()
    {
        base.Reset();

        // Rotation about z stays free, unlike the foot enemies, so the bike can pitch while
        // riding.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
        rigidbody.drag = 10.0f;
        wheels.SetActive(true);
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        // Example with DistanceToTurning 10 and the target at x 0: a left-heading bike turns once
        // x < -10, and a right-heading bike turns back once x > 20.
        if (MyTransform.position.x > TargetTransform.position.x + DistanceToTurning * 2.0f)
        {
            if (rightToLeftDirection == false)
            {
                // TURNING is set before the flag flips; the setter hides the weapon and starts the
                // Turn clip.
                CurrentActionType = ActionType.TURNING;
                rightToLeftDirection = true;
            }
        }
        else if (MyTransform.position.x < TargetTransform.position.x - DistanceToTurning)
        {
            if (rightToLeftDirection)
            {
                CurrentActionType = ActionType.TURNING;
                rightToLeftDirection = false;
            }
        }

        // Sound plays only when the screen x lies strictly between 0 and the screen width; screen
        // y is not checked.
        Vector3 screenPos = GameManager.Instance.gameCamera.WorldToScreenPoint(MyTransform.position);
        if (screenPos.x > 0 && screenPos.x < Screen.width)
        {
            AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.MOTOBIKE_ENEMY, CurrentActionType);
        }

        // After falling more than 10 units below the target, the rider sprite is put back on the
        // bike and the enemy is deleted; the switch below still runs this frame.
        if (MyTransform.position.y < TargetTransform.position.y - 10.0f)
        {
            enemyAvatar.transform.parent = MyTransform;
            enemyAvatar.transform.position = MyTransform.position;

            CharacterManager.Instance.DeleteEnemy(this);
        }

        // Movement runs only in IDLE, RUN_FORWARD and FREEZE, and only with ForceFollowPlayer set;
        // during TURNING no AI step runs.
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

        if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget)
        {
            return;
        }

        // Fires only while facing the target: heading left with the target on the left, or heading
        // right with the target on the right.
        if ((rightToLeftDirection && MyTransform.position.x > TargetTransform.position.x) ||
                (!rightToLeftDirection && MyTransform.position.x < TargetTransform.position.x))
        {
            // The weapon is hidden during a turn and after death, so the timer neither fires nor
            // advances then.
            if (CurrentWeapon.gameObject.activeSelf)
            {
                if (ElapsedTimeToNextShoot > TimeToNextShoot)
                {
                    ElapsedTimeToNextShoot = 0.0f;

                    Vector3 playerPos = TargetTransform.position;
                    // Aim jitter: y is drawn within 2 units either side of the target's y;
                    // converting through Vector2 sets z to 0.
                    playerPos = new Vector2(playerPos.x, UnityEngine.Random.Range(playerPos.y - 2.0f, playerPos.y + 2.0f));

                    CurrentWeapon.CreateBullet(playerPos);

                    TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);
                }
                else
                {
                    ElapsedTimeToNextShoot += UnityEngine.Time.deltaTime;
                }
            }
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

        if (CurrentActionType == ActionType.DIED)
        {
            return;
        }

        // Hit is not played over the Turn clip, so the turn keeps playing.
        if (!CurrentAnimator.IsPlaying("Turn"))
        {
            CurrentAnimator.Play("Hit");
        }

        // Unlike the foot enemies, a hit causes no switch to IDLE; the bike keeps riding.
        CurrentHp -= damage;

        HpBar.gameObject.SetActive(true);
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
                        // Idle and freeze lock every rigidbody axis, holding the bike in place;
                        // RUN_FORWARD releases x, y and z rotation again.
                        MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
                        CurrentAnimator.Stop();
                        if (AvatarSprite.spriteId != 1)
                        {
                            AvatarSprite.SetSprite(1);
                        }
                        break;
                    case ActionType.RUN_FORWARD:
                        MyRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
                        CurrentAnimator.Play("Run");
                        break;
                    case ActionType.JUMP:
                        break;
                    case ActionType.TURNING:
                        CurrentWeapon.gameObject.SetActive(false);
                        CurrentAnimator.Play("Turn");
                        // The completion callback ends the turn; until it fires the bike stays in
                        // TURNING with no AI movement.
                        CurrentAnimator.AnimationCompleted = TurnCompleteDelegate;
                        break;
                    case ActionType.DIED:
                        Died();
                        // Died starts IEDie, which runs up to its first wait inside that call;
                        // this full rotation freeze then keeps the bike upright while the rider
                        // sprite tips.
                        MyRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
                        break;
                }
            }
        }
    }

    public override void MoveByAI()
    {
        // Freeze skips the whole AI step and leaves the velocity as it is.
        if (CurrentActionType == ActionType.FREEZE)
        {
            return;
        }

        // While ForceStop is set: heading right, the stop is cleared, any wait is undone and the
        // bike heads left again without a TURNING state; heading left, the first call starts a
        // wait by widening DistanceToTarget and going IDLE, which locks every axis.
        if (ForceStop)
        {
            if (rightToLeftDirection == false)
            {
                ForceStop = false;
                // A wait cut short by the turn gives back the distance it added.
                if (Wait)
                    DistanceToTarget -= MinDistanceToObstruction;
                Wait = false;
                rightToLeftDirection = true;
            }
            else if (Wait == false)
            {
                DistanceToTarget += MinDistanceToObstruction;
                Wait = true;
                CurrentActionType = ActionType.IDLE;
            }
        }
        else
        {
            // When the stop has cleared, the wait ends and the added distance is removed. Example:
            // a drawn 25 with MinDistanceToObstruction 5 becomes 30 while waiting and returns to
            // 25.
            if (Wait == true)
            {
                DistanceToTarget -= MinDistanceToObstruction;
                Wait = false;
                CurrentActionType = ActionType.RUN_FORWARD;
            }
        }

        if (Wait == false)
        {
            if (rightToLeftDirection)
            {
                // Horizontal speed is Speed × fixedDeltaTime, e.g. 960 × 0.02 = 19.2 units per
                // second; the y velocity is carried over so gravity still acts.
                MyRigidbody.velocity = new Vector3(-1, 0.0f, 0.0f) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
                MyTransform.localScale = new Vector3(1.0f, MyTransform.localScale.y, MyTransform.localScale.z);

                if (HpBar.gameObject.activeSelf)
                {
                    if (HpBar.localScale.x != 1.0f)
                    {
                        HpBar.localScale = new Vector2(1.0f, HpBar.localScale.y);
                    }

                    // Heading left, the bar's world rotation is reset to zero each frame.
                    HpBar.eulerAngles = Vector3.zero;
                }
            }
            else
            {
                MyRigidbody.velocity = new Vector3(1, 0.0f, 0.0f) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
                MyTransform.localScale = new Vector3(-1.0f, MyTransform.localScale.y, MyTransform.localScale.z);

                if (HpBar.gameObject.activeSelf)
                {
                    // Heading right, a bar whose x scale is still +1 turns by twice the body's
                    // angles; later frames turn it by the change since PreviousEulerAngles, which
                    // is stored after each such frame.
                    if (HpBar.localScale.x == 1.0f)
                    {
                        HpBar.Rotate(MyTransform.eulerAngles * 2.0f, Space.World);
                    }
                    else
                    {
                        HpBar.Rotate(MyTransform.eulerAngles - PreviousEulerAngles, Space.World);
                    }

                    if (HpBar.localScale.x != -1.0f)
                    {
                        HpBar.localScale = new Vector2(-1.0f, HpBar.localScale.y);
                    }

                    PreviousEulerAngles = MyTransform.eulerAngles;
                }
            }

            // Each moving frame asserts RUN_FORWARD; only the first after IDLE passes the setter's
            // change check and releases the full freeze.
            CurrentActionType = ActionType.RUN_FORWARD;
        }
    }

    public override void InitWeapon()
    {
        base.InitWeapon();

        // The pistol is an existing child named MOTOBIKE_PISTOL rather than a new instance; if no
        // such child exists this line throws.
        CurrentWeapon = Utilizer.FindChildByName(MyTransform, "MOTOBIKE_PISTOL").GetComponent<WeaponBase>();
        CurrentWeapon.Init(this, WeaponType.MOTOBIKE_PISTOL);
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
    }

    private IEnumerator IEDie()
    {
        TweenAlphaBody.enabled = true;
        CurrentWeapon.gameObject.SetActive(false);
        HpBar.gameObject.SetActive(false);

        // The head is hidden so that only the detached rider sprite shows the fall; it is a child
        // of the bike's parent, so it rotates independently of the bike.
        Utilizer.FindChildByName(MyTransform, "Head").gameObject.SetActive(false);
        CurrentAnimator.Play("Die");
        yield return new WaitForSeconds(0.2f);

        enemyAvatar.gameObject.SetActive(true);
        enemyAvatar.transform.parent = MyTransform.parent;
        enemyAvatar.SetSprite("E_die");
        // Tips to -80 degrees when heading left and +80 when heading right, then to ±90 after 0.2
        // s.
        Hashtable rotateOption = iTween.Hash("z", rightToLeftDirection ? -80.0f : 80.0f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
        iTween.RotateTo(enemyAvatar.gameObject, rotateOption);
        yield return new WaitForSeconds(0.2f);
        enemyAvatar.SetSprite("E_die_2");
        rotateOption = iTween.Hash("z", rightToLeftDirection ? -90.0f : 90.0f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
        iTween.RotateTo(enemyAvatar.gameObject, rotateOption);
        wheels.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        // After 1.5 s the rider is hidden and put back under the bike at its position, so a reused
        // bike starts with it in place.
        enemyAvatar.gameObject.SetActive(false);
        enemyAvatar.transform.parent = MyTransform;
        enemyAvatar.transform.position = MyTransform.position;
        

        CharacterManager.Instance.DeleteEnemy(this);
    }

    private void TurnCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        // A turn that finishes after death leaves the weapon hidden and the DIED state untouched.
        if (CurrentActionType != ActionType.DIED)
        {
            CurrentActionType = ActionType.RUN_FORWARD;
            CurrentWeapon.gameObject.SetActive(true);
        }
    }
}
