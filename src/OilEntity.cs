/*
 * A destructible oil barrel that enemies treat as an obstruction. Init registers it in the map's
 * obstruction list. Player-layer characters that bump it are halted. When shot down, it explodes,
 * damages characters within radiusFire, then after 1.5 seconds releases the halted characters,
 * clears stuck projectiles and leaves the obstruction list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OilEntity : CharacterEntity
{
    public Transform centerOfMass;
    private Transform HpBar;
    private tk2dClippedSprite HpBarContent;
    private float attack;
    private Collider[] hitColliders;
    private ArrayList stoppedCharacters;
    private CharacterEntity characterEntity;
    private tk2dSprite CurrentSprite;
    private bool isFire;
    public Transform posTrigger;
    public float radius;
    private int orgLayer;
    private GameObject mExplode;
    public float radiusFire = 10;
    private float power = 100f;

    void Awake()
    {
        // The layer is saved because death moves the barrel onto the player's layer; OnEnable
        // restores it for reuse.
        orgLayer = gameObject.layer;    
    }

	void OnEnable () 
    {
        Init();
        gameObject.layer = orgLayer;
	}

    public override void Init(params object[] inputs)
    {
        base.Init();
        isFire = false;
        CurrentCharacterType = CharacterType.ENEMY;
        CurrentActionType = ActionType.IDLE;
        CurrentHp = MaxHP = 120;
        Defence = 30;
        attack = 500;

        Diffusion = false;
        HpBar = Utilizer.FindChildByName(transform, "HpBar");
        HpBarContent = Utilizer.FindChildByName(HpBar, "Hp").GetComponent<tk2dClippedSprite>();
        CurrentSprite = GetComponent<tk2dSprite>();
        CurrentSprite.SetSprite("oil_barrel");
        rigidbody.drag = 20f;
        HpBarContent.transform.parent.gameObject.SetActive(false);
        rigidbody.isKinematic = false;
        stoppedCharacters = new ArrayList();
        mExplode = MyPrefabManager.GetCommonPrefabPath("ExplosionBig") as GameObject;
        rigidbody.centerOfMass = centerOfMass.localPosition;
        MapManager.Instance.ListObstructions.Add(MyTransform);
    }

    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        if (CurrentActionType == ActionType.DIED)
        {
            return;
        }

        CurrentHp -= damage;
        HpBar.gameObject.SetActive(true);
        // Shifts the clip window left by the fraction of HP lost. For example, 60 of 120 HP gives
        // x = -0.5, showing half the bar.
        HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1f, 0, 1f, 1f);

        GameObject shootToSteelEffect = Instantiate(ShootToSteelEffect) as GameObject;
        shootToSteelEffect.transform.parent = transform;
        shootToSteelEffect.transform.position = new Vector2(contactPoint.x, contactPoint.y);

        shootToSteelEffect.SetActive(true);
        shootToSteelEffect.GetComponent<ParticleSystem>().Play();


        if (CurrentHp <= 0)
        {
            rigidbody.isKinematic = false;
            CurrentSprite.SetSprite("oil_barrel_explode");
            HpBar.gameObject.SetActive(false);
            Fire();

            CurrentActionType = ActionType.DIED;
            // Once dead, the barrel takes the player's layer, and RemoveFence runs 1.5 seconds
            // later to clear it away.
            gameObject.layer = CharacterManager.Instance.player.gameObject.layer;
            Invoke("RemoveFence", 1.5f);
        }

        AudioManager.Instance.PlayRicochetSound(RicochetType.BULLET);
    }

    private void Fire()
    {
        isFire = true;
        float scale = 1f;
        GameObject explode = Instantiate(mExplode) as GameObject;
        explode.transform.parent = CharacterManager.Instance.transform;
        explode.transform.position = new Vector3(transform.position.x, transform.position.y, -0.1f);
        explode.transform.localScale = new Vector3(scale, scale, 1);
        explode.SetActive(true);

        // The barrel itself is usually caught here but has HP at or below zero by now, so GetHit
        // skips it. Colliders without a CharacterEntity are skipped too.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, radiusFire);
        for (var i = 0; i < hitColliders.Length; i++)
        {
            CharacterEntity hitCharacter = hitColliders[i].gameObject.GetComponent<CharacterEntity>();
            GetHit(hitCharacter, true);

            // Explosion force is applied only to rigidbodies on objects with this barrel's name,
            // using radius rather than radiusFire.
            if (hitColliders[i].rigidbody && hitColliders[i].gameObject.name.Equals(gameObject.name))
            {
                hitColliders[i].rigidbody.AddExplosionForce(power * 100, transform.position + new Vector3(Random.Range(-2f, 2f), 0, 0), radius, 10);
            }
        }
        AudioManager.Instance.PlayExplodeSound(WeaponType.ROCKET);
        CharacterManager.Instance.player.ReleaseOil();
    }

    public virtual void GetHit(CharacterEntity character, bool isBody)
    {
        if (character != null)
        {
            if (character.CurrentHp <= 0)
            {
                return;
            }
            float damage = 0;
            if (character.tag.Equals("Player"))
            {
                // With attack 500, a player with defence 40 takes (250 - 10) / 5 = 48. An enemy
                // with the same defence takes 240. Other tags take 0.
                damage = (attack / 2 - character.Defence / 4) / 5;
            }
            else if (character.tag.Equals("Enemy"))
            {
                damage = (attack / 2 - character.Defence / 4);
            }

            character.GetShootAtContact(damage, transform.localPosition);
        }
    }

    void Update()
    {
        if (isFire)
        {
            return;
        }
        // Keeps the health bar upright in world space until the barrel explodes.
        HpBar.eulerAngles = Vector3.zero;
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (isFire)
        {
            return;
        }
        {
            if (LayerMask.LayerToName(collision.gameObject.layer).Equals("Default") && CurrentHp > 0)
            {
                // On touching default-layer ground, the barrel drops its drag and freezes in place
                // one second later. The HP bar is counter-rotated to stay level.
                StartCoroutine(IESetKinematic());
                rigidbody.drag = 0f;
                HpBar.transform.localEulerAngles = new Vector3(-transform.localEulerAngles.x, -transform.localEulerAngles.y, - transform.localEulerAngles.z);
            }
            else if (LayerMask.LayerToName(collision.gameObject.layer).Equals("Player"))
            {
                characterEntity = collision.gameObject.GetComponent<CharacterEntity>();
                // The character is recorded even if null; RemoveFence checks for null before
                // releasing it.
                stoppedCharacters.Add(characterEntity);
                if (characterEntity != null)
                    characterEntity.ForceStop = true;
            }
        }

    }

    IEnumerator IESetKinematic()
    {
        yield return new WaitForSeconds(1);
        rigidbody.isKinematic = true;
    }

    void RemoveFence()
    {

        for (int i = 0; i < stoppedCharacters.Count; i++)
        {
            if ((CharacterEntity)stoppedCharacters[i] != null)
            {
                ((CharacterEntity)stoppedCharacters[i]).ForceStop = false;
            }
        }
        // Clears out shuriken and bow projectiles left attached as children before the barrel is
        // hidden.
        foreach (Transform element in transform)
        {
            if (element.GetComponent<ShurikenBullet>() != null)
            {
                element.GetComponent<ShurikenBullet>().RemoveBullet(null);
            }
            else if (element.GetComponent<BowBullet>() != null)
            {
                element.GetComponent<BowBullet>().DeleteBow();
            }
        }
        
        gameObject.SetActive(false);
        // Leaving the obstruction list stops enemies' DetectObstruction from halting at this
        // barrel.
        MapManager.Instance.ListObstructions.Remove(MyTransform);
    }


    void OnDrawGizmos()
    {
        // Editor-only view: red shows the explosion-force radius, white the damage radius.
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawSphere(posTrigger.transform.position, radius);
        Gizmos.color = new Color(1, 1, 1, 0.5f);
        Gizmos.DrawSphere(posTrigger.transform.position, radiusFire);

    }
}
