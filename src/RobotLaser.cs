/*
 * Fires a laser bullet, instantiated from the LaserBullet prefab at the Eyes child and aimed at
 * posEnd. CreateBullet has no ammunition, cooldown or reload checks and does not call
 * base.CreateBullet, so every call produces a shot.
 */
using UnityEngine;

public class RobotLaser : WeaponBase
{
    Transform eyes;

    public Transform Eyes
    {
        get { return eyes; }
    }

    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);

        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }

        // Eyes is found by name under this weapon and exposed read-only through the Eyes property.
        // Firing requires it to exist.
        this.eyes = Utilizer.FindChildByName(this.transform, "Eyes");

        this.BulletAsset = MyPrefabManager.GetCommonPrefabPath("LaserBullet") as GameObject;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        GameObject go = (GameObject)Instantiate(BulletAsset);
        go.transform.parent = CharacterManager.Instance.transform;
        go.transform.position = new Vector3(eyes.position.x, eyes.position.y, -0.1F);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(true);
        BulletBase bullet = go.GetComponent<BulletBase>();

        // Simulate data.
        bullet.InitData(this.Attack, this.Speed, this.Range, this.Penetration, this.Diffusion, this.transform, posEnd);

        // The sound is played directly for ROBOT_LASER rather than through PlayAttackSound.
        AudioManager.Instance.PlayWeaponAttackSound(WeaponType.ROBOT_LASER);

        if (bullet != null)
        {
            BulletManager.Instance.AddBulletList(bullet);
        }
    }
}
