/*
 * Fires bursts: one trigger pull starts a chain of delayed MultiBullet calls, 0.1 seconds apart,
 * each taking one round and spawning one pooled bullet with its aim point jittered vertically. The
 * burst fields carry the chain's state between calls, and CreateBullet resets them before each
 * burst. AnimationShot keeps IsVibrating set, so further CreateBullet calls are refused until the
 * last shot of the burst schedules VibratingFinish.
 */
using UnityEngine;

public class MachineGun : WeaponBase
{

    #region MultiBullet

    /// <summary>
    /// Vertical centre of the current burst's aim. Each bullet's jitter is applied to this value,
    /// not to the previous jittered one, so the spread cannot drift over a burst.
    /// </summary>
    private float posY;

    Vector2 mPosTarget;

    private int countBullet = 0;

    private float timeDelay = 0.1F;

    #endregion

    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);

        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }

        if (Cartouche != null)
        {
            Cartouche.gameObject.SetActive(false);
        }

        // Cache tranform at start for speed.
        Turret = Utilizer.FindChildByName(this.transform, "Turret");
    }

    public override bool ChangeWeapon()
    {
        IsVibrating = false;

        ChangeWeaponFinish();

        if (BulletCurrent < 0)
        {
            return false;
        }

        if (CurrentAnimator.IsPlaying("Reload"))
        {
            CurrentAnimator.Stop();
        }

        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("reload_ak0001");

        if (IsReloading)
        {
            ReloadAnimation();
        }

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);

        // base.CreateBullet runs even when the pull is refused here. IsVibrating stays true for
        // the whole burst, so this check stops a new burst from starting over a running one.
        if (IsVibrating || IsReloading || BulletCurrent < 1)
        {
            return;
        }

        if (CurrentCharacterType == CharacterType.PLAYER)
        {
            UpdateEulerAngles(posEnd);
        }

        PlayAttackSound();

        this.posY = posEnd.y;

        mPosTarget = posEnd;

        this.countBullet = 0;

        // Play animation shot.
        AnimationShot();

        MultiBullet();
    }

    /// <summary>
    /// One step of the burst. With no rounds left, it reschedules itself every timeDelay without
    /// counting a shot, so the burst resumes once BulletCurrent is refilled, unless IsChange is
    /// set. Example for a player: calls raise countBullet to 1, 2, 3 and 4, and only the first
    /// three are below 4 and schedule another call, giving four bullets. An enemy stops at three,
    /// and other types fire one.
    /// </summary>
    private void MultiBullet()
    {
        if (IsChange)
        {
            return;
        }

        if (BulletCurrent >= 1)
        {
            BulletCurrent--;
        }
        else
        {
            Invoke("MultiBullet", timeDelay);
            return;
        }

        countBullet++;

        // The jitter lies within plus or minus 0.75 of posY. For example, posY 2 gives a y between
        // 1.25 and 2.75.
        mPosTarget.y = posY + Random.Range(-0.75F, 0.75F);

        BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn();
        bullet.transform.parent = CharacterManager.Instance.transform;
        bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1F);
        bullet.transform.localScale = new Vector3(1, 1, 1);
        bullet.gameObject.SetActive(true);

        // Initialize data.
        bullet.InitData(this.Attack, this.Speed, this.Range, this.Penetration, this.Diffusion, transform, mPosTarget);

        AnimationShot();

        if (bullet != null)
        {
            BulletManager.Instance.AddBulletList(bullet);
        }

        if (CurrentCharacterType == CharacterType.PLAYER)
        {
            HUDManager.Instance.SetBulletCurrent(BulletCurrent);
        }

        // Perform cartouce action.
        CartoucheAction();

        if ((CurrentCharacterType == CharacterType.PLAYER && countBullet < 4) || (CurrentCharacterType == CharacterType.HOSTAGE && countBullet < 4))
        {
            Invoke("MultiBullet", this.timeDelay);
        }
        else if (CurrentCharacterType == CharacterType.ENEMY && countBullet < 3)
        {
            Invoke("MultiBullet", this.timeDelay);
        }
    }

    protected override void AnimationShot()
    {
        IsVibrating = true;

        ElapsedTimeToNextAttack = 0.0F;

        // Play animation.
        animShot.Play("Shot", -1, 0F);

        // Only the last bullet of a burst schedules VibratingFinish. IsVibrating therefore stays
        // true between shots and is cleared TimeToNextAttack seconds after the burst ends.
        if (countBullet >= 4 || ((CurrentCharacterType == CharacterType.ENEMY) && countBullet >= 3))
        {
            Invoke("VibratingFinish", TimeToNextAttack);
        }
    }

    public override void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        base.UpdateEulerAngles(targetPosPixel);
    }

    public override void ReloadAnimation()
    {
        base.ReloadAnimation();
    }

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }

    public override void CartoucheAction()
    {
        base.CartoucheAction();
    }
}
