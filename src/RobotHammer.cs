/*
 * Drives a melee hammer attack by tweening the arm and hammer children and the weapon's own
 * rotation with iTween inside a coroutine. Init caches the three colliders and records the rest
 * pose. Hit snaps back to that pose and starts IEHit, which enables the colliders, winds up,
 * swings, applies damage only if the target is in range, and returns. isHiting blocks overlapping
 * attacks, and Reset restores the pose and disables the colliders.
 */
using UnityEngine;
using System.Collections;

public class RobotHammer : WeaponBase {
    /// <summary>
    /// Set at the start of IEHit and cleared after its final wait. Hit ignores calls while it is
    /// set.
    /// </summary>
    bool isHiting = false;

    public Transform arm1;
    public Transform arm2;
    public Transform hammer;
    public BoxCollider arm1Col;
    public BoxCollider arm2Col;
    public BoxCollider hammerCol;

    private Vector2 orgLocalPosArm1;
    private Vector2 orgLocalPosArm2;
    private Vector2 orgLocalPosHammer;

    private Vector3 orgEulerAngles;

    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);

        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }

        // The public collider fields are overwritten here from the arm and hammer transforms, each
        // of which must carry a BoxCollider.
        arm1Col = arm1.GetComponent<BoxCollider>();
        arm2Col = arm2.GetComponent<BoxCollider>();
        hammerCol = hammer.GetComponent<BoxCollider>();

        this.arm1Col.enabled = false;
        this.arm2Col.enabled = false;
        this.hammerCol.enabled = false;

        orgLocalPosArm1 = arm1.localPosition;
        orgLocalPosArm2 = arm2.localPosition;
        orgLocalPosHammer = hammer.localPosition;

        this.orgEulerAngles = this.transform.eulerAngles;
    }
    /// <summary>
    /// Left empty so that the base per-frame logic does not run for this weapon. The attack is
    /// driven only by Hit.
    /// </summary>
    public override void Update()
    {
        // do nothing in update;
    }
    public override void Reset()
    {
        base.Reset();
        // Only the z rotation and the x positions are restored, because those are the only axes
        // the tweens change.
        this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, this.orgEulerAngles.z);
        this.arm1.localPosition = new Vector3(this.orgLocalPosArm1.x, this.arm1.localPosition.y, this.arm1.localPosition.z);
        this.arm2.localPosition = new Vector3(this.orgLocalPosArm2.x, this.arm2.localPosition.y, this.arm2.localPosition.z);
        this.hammer.localPosition = new Vector3(this.orgLocalPosHammer.x, this.hammer.localPosition.y, this.hammer.localPosition.z);
        this.isHiting = false;
        this.arm1Col.enabled = false;
        this.arm2Col.enabled = false;
        this.hammerCol.enabled = false;
    }

    public override void Hit(CharacterEntity targetCharacter){
        if (isHiting){
            return;
        }

        this.arm1.localPosition = orgLocalPosArm1;

        this.arm2.localPosition = orgLocalPosArm2;

        this.hammer.localPosition = orgLocalPosHammer;

        this.transform.eulerAngles = this.orgEulerAngles;

        StartCoroutine(IEHit(targetCharacter));
    }

    /// <summary>
    /// Timeline: the arms extend over 0.5 s. At 0.2 s the weapon turns to -90 degrees, and at 0.4 s
    /// the sound plays and it swings to 10 degrees. At 0.6 s damage is checked and it turns back,
    /// and at 0.8 s the arms retract. The flag clears at 1.0 s, while the 0.5 s retract tween is
    /// still running.
    /// </summary>
    IEnumerator IEHit(CharacterEntity targetCharacter){
        this.arm1Col.enabled = true;
        this.arm2Col.enabled = true;
        this.hammerCol.enabled = true;
        isHiting = true;

        Hashtable optionsArm1 = iTween.Hash("x", 0, "time", 0.5F, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.MoveTo(this.arm1.gameObject, optionsArm1);

        // These offsets are taken from the current position, which Hit has just reset to rest.
        // arm2 therefore ends 0.2, and the hammer 0.1, lower in local x than rest.
        Hashtable optionsArm2 = iTween.Hash("x", arm2.localPosition.x - 0.2F, "time", 0.5F, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.MoveTo(this.arm2.gameObject, optionsArm2);

        Hashtable optionsHammer = iTween.Hash("x", hammer.localPosition.x - 0.1F, "time", 0.5F, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.MoveTo(this.hammer.gameObject, optionsHammer);

        yield return new WaitForSeconds(0.2F);

        Hashtable options = iTween.Hash("z", -90F, "time", 0.2F, "islocal", true);

        iTween.RotateTo(this.gameObject, options);
        
        yield return new WaitForSeconds(0.2F);

        AudioManager.Instance.PlayWeaponAttackSound(WeaponType.ROBOT_HAMMER);

        options = iTween.Hash("z", 10F, "time", 0.2F, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);

        iTween.RotateTo(this.gameObject, options);

        yield return new WaitForSeconds(0.2F);

        // CurrentCharacter is cast to RobotEnemy, so this weapon works only when held by one.
        // Damage is skipped if the target is no longer within MinDistanceCanAttack at the end of
        // the swing.
        if (Vector2.Distance(CurrentCharacter.transform.position, Target.position) < ((RobotEnemy) CurrentCharacter).MinDistanceCanAttack)
        {
            base.Hit(targetCharacter);
        }

        options = iTween.Hash("z", this.orgEulerAngles.z, "time", 0.2F, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);

        iTween.RotateTo(this.gameObject, options);

        yield return new WaitForSeconds(0.2F);

        optionsArm1 = iTween.Hash("x", this.orgLocalPosArm1.x, "time", 0.5F, "islocal", true);
        iTween.MoveTo(this.arm1.gameObject, optionsArm1);

        optionsArm2 = iTween.Hash("x", this.orgLocalPosArm2.x, "time", 0.5F, "islocal", true);
        iTween.MoveTo(this.arm2.gameObject, optionsArm2);

        optionsHammer = iTween.Hash("x", this.orgLocalPosHammer.x, "time", 0.5F, "islocal", true);
        iTween.MoveTo(this.hammer.gameObject, optionsHammer);

        yield return new WaitForSeconds(0.2F);
        isHiting = false;
        this.arm1Col.enabled = false;
        this.arm2Col.enabled = false;
        this.hammerCol.enabled = false;

    }
}
