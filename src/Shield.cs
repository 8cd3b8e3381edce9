/*
 * Performs a close-range attack: each trigger pull plays the Attack animation and instantiates a
 * KnifeReamer object at the Turret child, aimed at the turret's own local position. It checks
 * vibration, reloading and a positive round count but spends no rounds, and it has no reload
 * animation.
 */
using UnityEngine;

public class Shield : WeaponBase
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

        this.BulletAsset = MyPrefabManager.GetCommonPrefabPath("KnifeReamer") as GameObject;
    }

    public override bool ChangeWeapon()
    {
        IsVibrating = false;

        if (BulletCurrent < 0)
        {
            return false;
        }
        // Unlike the firearms, this neither calls ChangeWeaponFinish nor resumes a reload.
        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("knife_hit0001");

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        if (IsVibrating || IsReloading || BulletCurrent < 1)
        {
            return;
        }

        // A zero posEnd leaves the current facing unchanged instead of aiming at the origin.
        if (CurrentCharacterType == CharacterType.PLAYER && posEnd != Vector2.zero)
        {
            UpdateEulerAngles(posEnd);
        }

        CurrentAnimator.Play("Attack");

        PlayAttackSound();

        GameObject go = (GameObject)Instantiate(BulletAsset);
        go.transform.parent = CharacterManager.Instance.transform;
        // The object is instantiated rather than taken from the pool, and it is placed at z 0.
        go.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0F);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(true);
        BulletBase bullet = go.GetComponent<BulletBase>();
        
        // Simulate data.
        bullet.InitData(this.Attack, this.Speed, this.Range, this.Penetration, this.Diffusion, this.transform, (Vector2)Turret.localPosition);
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
