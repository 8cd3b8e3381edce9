using UnityEngine;

/// <summary>
/// Keeps the bullets in flight: each frame it makes every registered bullet check what it passed
/// through, and RemoveBullet sends a spent bullet back to its pool or destroys it.
/// </summary>
public class BulletManager : MonoBehaviour
{
    public static BulletManager Instance { get; private set; }

    private BetterList<BulletBase> listBullets;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        listBullets = new BetterList<BulletBase>();
    }

    public void DoUpdate()
    {
        // A copy, because a hit removes the bullet from the list.
        BulletBase[] bullets = new BulletBase[listBullets.size];
        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i] = listBullets[i];
        }
        foreach (BulletBase bullet in bullets)
        {
            // A shuriken destroys itself without RemoveBullet; its entry is dropped here.
            if (bullet == null)
            {
                listBullets.Remove(bullet);
            }
            else
            {
                bullet.DontGoThroughThings();
            }
        }
    }

    public void AddBulletList(BulletBase bullet)
    {
        listBullets.Add(bullet);
    }

    /// <summary>
    /// Pooled bullets go back to their pool, the others are destroyed. A piercing bullet can be
    /// removed twice in one sweep; the second call finds it already put away.
    /// </summary>
    public void RemoveBullet(BulletBase bullet)
    {
        listBullets.Remove(bullet);
        if (bullet.gameObject.activeSelf)
        {
            bullet.Recycle();
        }
    }
}
