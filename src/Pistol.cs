/*
 * Fires one pooled bullet per trigger pull, spending one round and, for the player, updating the
 * HUD and aim before spawning it at the Turret child. ChangeWeapon restores the idle sprite and
 * resumes an interrupted reload. CreateBullet is refused while the weapon is vibrating, reloading,
 * empty or changing.
 */
using UnityEngine;

public class Pistol : WeaponBase
{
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

        Turret = Utilizer.FindChildByName(MyTransform, "Turret");
    }

    public override bool ChangeWeapon()
    {
        IsVibrating = false;

        ChangeWeaponFinish();

        // A negative count refuses the change. Zero rounds still allow it, and the reload is then
        // resumed if IsReloading is set.
        if (BulletCurrent < 0)
        {
            return false;
        }

        // A reload animation cut off mid-play is stopped, and the sprite is set back to its first
        // frame before ReloadAnimation restarts it.
        if (CurrentAnimator.IsPlaying("Reload"))
        {
            CurrentAnimator.Stop();
        }

        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("reload_pistol0001");

        if (IsReloading)
        {
            ReloadAnimation();
        }

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);

        // base.CreateBullet always runs first, even when the shot is refused here.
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

        BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn();
        bullet.transform.parent = CharacterManager.Instance.transform;
        // The z is fixed at -0.1 whatever the turret's depth, while x and y follow the muzzle.
        bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1F);
        bullet.transform.localScale = new Vector3(1, 1, 1);
        bullet.gameObject.SetActive(true);

        // Simulate data.
        bullet.InitData(this.Attack, this.Speed, this.Range, this.Penetration, this.Diffusion, this.MyTransform, posEnd);

        if (bullet != null)
        {
            BulletManager.Instance.AddBulletList(bullet);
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
