/*
 * Fires one pooled bullet per trigger pull from the Turret child, limited only by IsVibrating: it
 * neither checks nor spends rounds and does not aim. ChangeWeapon returns true without touching
 * any state.
 */
using UnityEngine;

public class PistolMotobike : WeaponBase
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

        Turret = Utilizer.FindChildByName(this.transform, "Turret");
    }

    public override bool ChangeWeapon()
    {
        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);

        // Only the shot cooldown blocks firing. Reloading, an empty count and IsChange are not
        // checked, and BulletCurrent is never decremented.
        if (IsVibrating)
        {
            return;
        }

        PlayAttackSound();

        // Play animation shot.
        AnimationShot();

        // Perform cartouce action.
        CartoucheAction();

        // Bullets come from the shared pool on GameManager and are parented under
        // CharacterManager, so they do not move with the weapon.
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
