/*
 * Runs a tank enemy that drives toward its target, stops within a random range of 30 to 50 units
 * and fires rockets every 3 to 5 seconds. The CurrentActionType setter links state to physics:
 * IDLE and FREEZE lock the rigidbody and stop the tread animation, RUN_FORWARD frees movement, and
 * DIED starts a 1.5 s death sequence that ends in CharacterManager.DeleteEnemy. DoUpdate mirrors
 * the tank and its HP bar toward the target each frame and plays the tank sound only while the
 * tank is on screen.
 */
using UnityEngine;
using System.Collections;

public class TankEnemy : BaseEnemy
{
    private tk2dSpriteAnimator chainAnimator;
    public UnityEngine.Transform centerOfMass;
    public ParticleSystem smokeEffect;
	
    public override void Init (params object[] inputs)
    {
        base.Init (inputs);
        // chainAnimator must be found before the CurrentActionType assignment below, because the
        // setter calls Play on it.
        chainAnimator = Utilizer.FindChildByName(MyTransform, "Chain").GetComponent<tk2dSpriteAnimator>();
        CurrentEnemyType = EnemyType.TANK_ENEMY;
        CurrentActionType = ActionType.RUN_FORWARD;

        DistanceToTarget = Random.Range(30.0f, 50.0f);
        MinTimeAttack = 3.0f;
        MaxTimeAttack = 5.0f;
        TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
        Speed = 480.0f;
        OrgSpeed = Speed;

        CurrentHp = MaxHP = 180.0f;

        Defence = 130.0f;
        MinDistanceCanAttack = 10;
        Diffusion = false;
        Money = 30;
        // The tank spawns 75 units right of and 10 units above the camera's local position.
        transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 75, GameManager.Instance.gameCamera.transform.localPosition.y + 10.0f
                                              , transform.localPosition.z);

        // inputs[0] must be the distance to the player, boxed as an int; the enemy level is
        // derived from it.
        int inputDistanceToPlayer = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(inputDistanceToPlayer);
		// The rigidbody's center of mass is moved to the marker child's local position.
		MyRigidbody.centerOfMass = centerOfMass.localPosition;
        IsInited = true;
    }

    public override void Reset ()
    {
        base.Reset ();
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        rigidbody.drag = 10;
        AvatarSprite.SetSprite("tank_body");
    }

    public override void DoUpdate ()
    {
        base.DoUpdate ();
		
        // localScale.x of 1 or -1 mirrors the sprite to face the target.
        if(MyTransform.position.x > TargetTransform.position.x)
        {
            MyTransform.localScale = new Vector3(1, MyTransform.localScale.y, MyTransform.localScale.z);
            if(HpBar.gameObject.activeSelf)
            {
                if(HpBar.localScale.x != 1)
                {
                    HpBar.localScale = new Vector2(1, HpBar.localScale.y);
                }

                HpBar.eulerAngles = Vector3.zero;
            }
        }
        else
        {
            MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y, MyTransform.localScale.z);
            
            if(HpBar.gameObject.activeSelf)
            {
                // On the first frame with the HP bar already mirrored it is rotated by twice the
                // tank's angles; after that, only by the change since PreviousEulerAngles.
                // PreviousEulerAngles is updated only while the bar is shown.
                if(HpBar.localScale.x == 1)
                {
                    HpBar.Rotate(MyTransform.eulerAngles * 2, Space.World);
                }
                else
                {
                    HpBar.Rotate(MyTransform.eulerAngles - PreviousEulerAngles, Space.World);
                }
                if(HpBar.localScale.x != -1)
                {
                    HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
                }

                PreviousEulerAngles = MyTransform.eulerAngles;
            }
        }

        Vector3 screenPos = GameManager.Instance.gameCamera.WorldToScreenPoint(MyTransform.position);
        // Sound plays only while the tank's screen x lies strictly between 0 and the screen width.
        if(screenPos.x > 0 && screenPos.x < Screen.width)
        {
            AudioManager.Instance.PlayActionSound(CharacterType.ENEMY
                                                         , EnemyType.TANK_ENEMY, CurrentActionType);
        }

        switch(CurrentActionType)
        {
            case ActionType.IDLE:
				// In IDLE, RUN_FORWARD and FREEZE the tank moves only when ForceFollowPlayer is
				// set; JUMP and DIED do nothing here.
				if(ForceFollowPlayer)
				{
					MoveByAI();
				}
                break;
            case ActionType.RUN_FORWARD:
				if(ForceFollowPlayer)
				{
					MoveByAI();
				}
                break;
            case ActionType.FREEZE:
				if(ForceFollowPlayer)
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

    public override void Attack ()
    {
        base.Attack ();
		
        // The tank fires only within DistanceToTarget of the target, and the shot timer does not
        // advance while it is out of range.
        if(Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget)
        {
            return;
        }

        if(ElapsedTimeToNextShoot > TimeToNextShoot)
        {
            ElapsedTimeToNextShoot = 0;
            Vector3 position = TargetTransform.position;
            // The aim point is moved by up to 2 units up or down, so rockets spread around the
            // target.
            position = new Vector2(position.x, Random.Range(position.y - 2, position.y + 2));

            CurrentWeapon.CreateBullet(position);
            // Each shot draws a new interval between MinTimeAttack and MaxTimeAttack, here 3 to 5
            // seconds.
            TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
        }
        else
        {
            ElapsedTimeToNextShoot += Time.deltaTime;
        }
    }

    public override void Died ()
    {
        base.Died ();

        StartCoroutine(IEDie());
    }

    public override void GetShootAtContact (float damage, Vector3 contactPoint)
    {
        base.GetShootAtContact (damage, contactPoint);

        // A tank already dead takes no further damage.
        if(CurrentActionType == ActionType.DIED)
        {
            return;
        }

        CurrentHp -= damage;
        HpBar.gameObject.SetActive(true);
        // The clip rect is shifted left by the lost fraction; at 90 of 180 HP it starts at x =
        // -0.5.
        HpBarContent.ClipRect = new Rect((CurrentHp/MaxHP)-1, 0, 1, 1);

        if(CurrentHp <= 0)
        {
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
            // Because the setter acts only on a change, DIED calls Died once even if it is
            // assigned again.
            if(base.CurrentActionType != value)
            {
                base.CurrentActionType = value;

                switch(base.CurrentActionType)
                {
                    case ActionType.FREEZE:
                    case ActionType.IDLE:
                        // Freezing every position and rotation axis holds the tank in place while
                        // it is idle or frozen.
                        MyRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ
                            | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                        chainAnimator.Stop();
                        
                        break;
                    case ActionType.RUN_FORWARD:
                        MyRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                        chainAnimator.Play("Move");
                        break;
                    case ActionType.DIED:
                        Died();
                        break;
                }
            }
        }
    }

    public override void MoveByAI ()
    {
        base.MoveByAI ();
        if(CurrentDistanceToTarget <= DistanceToTarget)
        {
            // Once in range the tank switches to IDLE, which locks it until something sets
            // RUN_FORWARD again.
            CurrentActionType = ActionType.IDLE;
        }
    }

    public override void InitWeapon ()
    {
        CurrentWeapon = Utilizer.FindChildByName(MyTransform, "TankRocket").GetComponent<WeaponBase>();
        CurrentWeapon.Init(this, WeaponType.TANK_ROCKET);
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
    }

    private IEnumerator IEDie()
    {
        smokeEffect.Play();
        TweenAlphaBody.enabled = true;
        HpBar.gameObject.SetActive(false);
        Utilizer.FindChildByName(MyTransform, "Chain").gameObject.SetActive(false);
        Utilizer.FindChildByName(MyTransform, "Body").gameObject.SetActive(false);
        CurrentAnimator.Play("Die");
        // Position is frozen so the dying tank stays put while it fades; after 1.5 s the manager
        // removes it.
        rigidbody.constraints = RigidbodyConstraints.FreezePosition;
        yield return new WaitForSeconds(1.5f);
        CharacterManager.Instance.DeleteEnemy(this);
    }
}
