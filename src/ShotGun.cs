/*
 * Fires a five-pellet spread per trigger pull while spending a single round. After the usual
 * checks, HUD update, aiming, sound, animation and casing effect, it spawns five pooled bullets
 * whose targets fan out vertically around posEnd. ChangeWeapon restores the idle sprite and
 * resumes an interrupted reload.
 */
using UnityEngine;

public class ShotGun : WeaponBase
{
    #region MultiBullet

    /// <summary>
    /// Holds the original target y, because the loop overwrites posEnd.y for each pellet.
    /// </summary>
    private float posY;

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

        // A negative count refuses the change, but an empty magazine still allows it.
        if (BulletCurrent < 0)
        {
            return false;
        }

        if (CurrentAnimator.IsPlaying("Reload"))
        {
            CurrentAnimator.Stop();
        }

        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("shotgun_reload0001");

        if (IsReloading)
        {
            ReloadAnimation();
        }

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);

        // The refusal also covers IsChange, and base.CreateBullet has already run before it.
        if (IsVibrating || IsReloading || BulletCurrent < 1 || IsChange)
        {
            return;
        }

        if (BulletCurrent >= 1)
        {
            BulletCurrent--;
        }

        if (CurrentCharacterType == CharacterType.PLAYER)
        {
            HUDManager.Instance.SetBulletCurrent(BulletCurrent);
        }

        if (CurrentCharacterType == CharacterType.PLAYER)
        {
            UpdateEulerAngles(posEnd);    
        }

        PlayAttackSound();

        // Play animation shot.
        AnimationShot();

        // Perform cartouce action.
        CartoucheAction();

        posY = posEnd.y;
        // i runs from -2 to 2, giving offsets of -5, -2.5, 0, 2.5 and 5. For a posEnd.y of 1, the
        // pellets aim at y -4, -1.5, 1, 3.5 and 6, all with the same x.
        for (int i = -2; i < 3; i++)
        {
            posEnd.y = posY + (i * 2.5F);

            BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn();
            bullet.transform.parent = CharacterManager.Instance.transform;
            bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1F);
            bullet.transform.localScale = new Vector3(1, 1, 1);
            bullet.gameObject.SetActive(true);
            // Initialize data.
            bullet.InitData(this.Attack, this.Speed, this.Range, this.Penetration, this.Diffusion, this.transform, posEnd);

            if (bullet != null)
            {
                BulletManager.Instance.AddBulletList(bullet);
            }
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
