/*
 * Throws one shuriken per trigger pull. For each throw it spends a round, updates the HUD and aim
 * for the player, restarts the throw animation and instantiates a ShurikenBullet prefab at the
 * Turret child. ChangeWeapon resets only vibration and the hand sprite, and ReloadAnimation is
 * empty, so no reload animation plays.
 */
using UnityEngine;

public class Shuriken : WeaponBase
{
    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);

        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }

        // Cache tranform at start for speed.
        Turret = Utilizer.FindChildByName(this.transform, "Turret");

        this.BulletAsset = MyPrefabManager.GetCommonPrefabPath("ShurikenBullet") as GameObject;
    }

    public override bool ChangeWeapon()
    {
        IsVibrating = false;

        // A negative count refuses the change. Unlike the firearms, ChangeWeaponFinish is not
        // called.
        if (BulletCurrent < 0)
        {
            return false;
        }

        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("shu_hand0001");

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);

        // The throw is refused while vibrating, reloading, changing or out of rounds, and
        // base.CreateBullet runs before this check.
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

        // Stopping and resetting the frame first makes a quick second throw restart Shot from its
        // first frame.
        CurrentAnimator.StopAndResetFrame();

        CurrentAnimator.Play("Shot");

        PlayAttackSound();

        GameObject go = (GameObject)Instantiate(BulletAsset);
        go.transform.parent = CharacterManager.Instance.transform;
        // Each throw uses a new instance rather than the bullet pool, placed at z 0.
        go.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0F);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(true);
        BulletBase bullet = go.GetComponent<BulletBase>();

        // Simulate data.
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

    }

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }
}
