using UnityEngine;

/// <summary>
/// Holds the player, the live enemies and the freed hostages; GameManager calls Init once and
/// DoUpdate each frame, which updates the player and every enemy. CreateEnemy brings in the
/// enemies CheckPointManager asks for.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public static CharacterManager Instance { get; private set; }

    public PlayerEntity_Scripts player;

    private BetterList<BaseEnemy> listEnemies;
    private BetterList<CharacterEntity> listHostage;
    private int stageLevel = 1;

    public BetterList<BaseEnemy> ListEnemies
    {
        get { return listEnemies; }
    }

    public BetterList<CharacterEntity> ListHostage
    {
        get { return listHostage; }
    }

    /// <summary>
    /// Mirrors GameManager.LevelStage, raised by each destroyed tower; CheckPointManager spaces
    /// the enemies closer as it grows.
    /// </summary>
    public int StageLevel
    {
        get { return stageLevel; }
        set { stageLevel = value; }
    }

    void Awake()
    {
        Instance = this;
        // The lists exist before any Start or OnEnable, since hostages and tower snipers reach
        // them before Init runs.
        listEnemies = new BetterList<BaseEnemy>();
        listHostage = new BetterList<CharacterEntity>();
    }

    public void Init()
    {
        // The max HP must be a boxed float; HUDManager.Init reads it right after.
        player.Init(100f);
    }

    public void DoUpdate()
    {
        player.DoUpdate();

        // A copy, because an enemy may delete itself during its own update.
        BaseEnemy[] enemies = new BaseEnemy[listEnemies.size];
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i] = listEnemies[i];
        }
        foreach (BaseEnemy enemy in enemies)
        {
            enemy.DoUpdate();
        }
    }

    /// <summary>
    /// Instantiates the enemy prefab of that class name; the enemy places itself to the right of
    /// the camera in Init and takes its level from the distance run.
    /// </summary>
    public void CreateEnemy(string enemyName)
    {
        GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Enemy/" + enemyName)) as GameObject;
        BaseEnemy enemy = go.GetComponent<BaseEnemy>();
        enemy.Init(GameManager.Instance.GetDistance());
        listEnemies.Add(enemy);
    }

    /// <summary>
    /// Takes the enemy off the list and destroys it; a second call, or an enemy never listed, only
    /// destroys what is left.
    /// </summary>
    public void DeleteEnemy(BaseEnemy enemy)
    {
        listEnemies.Remove(enemy);
        if (enemy != null)
        {
            Destroy(enemy.gameObject);
        }
    }

    public void AddHostage(Hostage hostage)
    {
        listHostage.Add(hostage);
    }

    public void DeleteHostage(Hostage hostage)
    {
        listHostage.Remove(hostage);
    }
}
