/*
 * Fires one rocket per trigger pull from a new RocketBullet instance and keeps a loaded-rocket
 * image in step with the weapon state. The image is hidden on firing and on reload, and Update
 * shows it again once the weapon is idle with rounds left. When Target is set, Update also turns
 * the parent every frame to face the player. The player's own aim goes through UpdateEulerAngles
 * instead.
 */
using UnityEngine;

public class Rocket : WeaponBase
{
    public GameObject mBulletImage;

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

        this.BulletAsset = MyPrefabManager.GetCommonPrefabPath("RocketBullet") as GameObject;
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
            mBulletImage.SetActive(true);
        }

        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("rocket_reload0001");

        if (IsReloading)
        {
            ReloadAnimation();
        }

        return true;
    }

    public override void Update()
    {
        base.Update();

        if (!IsReloading && !mBulletImage.activeSelf && !IsVibrating && BulletCurrent > 0)
        {
            mBulletImage.SetActive(true);
        }

        if (Target != null)
        {
            // The side test uses Target, but the angle is computed from the player's position. Y
            // 180 flips the parent, and 30 degrees tilts it. Example: parent at (5, 0) and player
            // at (0, 0): Atan2 gives 0, so z is 30. With the parent at (-5, 0), Atan2 gives 180
            // and z becomes 390, which is 30.
            if (transform.parent.position.x > Target.transform.position.x)
            {
                transform.parent.eulerAngles = new Vector3(0, 180, -Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y, transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 30);
            }
            else
            {
                transform.parent.eulerAngles = new Vector3(0, 180, Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y, transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 180 + 30);
            }
        }
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);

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
            // The vector returned by Util.BallisticVel, not posEnd itself, sets the aim angle.
            UpdateEulerAngles(Util.BallisticVel(posEnd, this.transform.position));
        }

        PlayAttackSound();

        // Play animation shot.
        AnimationShot();

        mBulletImage.SetActive(false);

        GameObject go = (GameObject)Instantiate(BulletAsset);
        go.transform.parent = CharacterManager.Instance.transform;
        go.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1F);
        go.transform.localScale = new Vector3(1, 1, 1);

        // Cache component
        BulletBase bullet = go.GetComponent<BulletBase>();
        // Simulate data.
        bullet.InitData(this.Attack, this.Speed, this.Range, this.Penetration, this.Diffusion, this.transform, posEnd);
        // The rocket is activated only after InitData has configured it.
        go.SetActive(true);
    }

    /// <summary>
    /// Sets the parent's local z angle from the vector's direction. For a negative x, both
    /// components are made positive, so the angle stays between 0 and 90 degrees. Example: (3, -4)
    /// gives about -53.1 degrees, while (-3, -4) gives about 53.1.
    /// </summary>
    public override void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        if (targetPosPixel.x < 0)
        {
            transform.parent.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(Mathf.Abs(targetPosPixel.y), Mathf.Abs(targetPosPixel.x)) * Mathf.Rad2Deg);
        }
        else
        {
            transform.parent.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(targetPosPixel.y, targetPosPixel.x) * Mathf.Rad2Deg);
        }
    }

    public override void ReloadAnimation()
    {
        // The image is hidden before the base reload starts and stays off until Update sees the
        // reload end.
        mBulletImage.SetActive(false);

        base.ReloadAnimation();
    }

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }
}
