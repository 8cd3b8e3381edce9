using UnityEngine;

/// <summary>
/// Decides what comes as the run goes on: at each check point passed it asks CharacterManager for
/// an enemy, each kind arriving in turn (stronger kinds further on), and every few check points
/// MapManager for a parachute pickup.
/// </summary>
public class CheckPointManager : MonoBehaviour
{
    public static CheckPointManager Instance { get; private set; }

    /// <summary>
    /// Enemy classes, weakest first; one more kind joins every newKindDistance metres.
    /// </summary>
    private static readonly string[] enemies = {
        "PistolEnemy", "BowEnemy", "ShotGunEnemy", "MachineEnemy", "SniperEnemy", "RocketEnemy",
        "ParachuteEnemy", "ShieldEnemy", "MotobikeEnemy", "DroneEnemy", "FlyRobotEnemy",
        "TankEnemy", "RobotEnemy"
    };
    private static readonly string[] items = { "HpItem", "LevelUpItem", "ShieldElectricItem" };

    // Distances in metres, as GameManager.GetDistance counts them.
    private const int firstCheckPoint = 2;
    private const int checkPointDistance = 4;
    private const int newKindDistance = 6;
    // A pickup comes with every fifth check point.
    private const int checkPointsPerItem = 5;

    private int nextCheckPoint;
    private int countCheckPoint;
    private int countKind;
    private int countItem;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        nextCheckPoint = firstCheckPoint;
        countCheckPoint = 0;
        countKind = 0;
        countItem = 0;
    }

    public void DoUpdate()
    {
        int distance = GameManager.Instance.GetDistance();
        if (distance < nextCheckPoint)
        {
            return;
        }

        countCheckPoint++;
        // Each destroyed tower raises the stage and brings the check points closer together.
        int step = checkPointDistance / CharacterManager.Instance.StageLevel;
        if (step < 1)
        {
            step = 1;
        }
        nextCheckPoint = distance + step;

        CharacterManager.Instance.CreateEnemy(NextEnemy(distance));

        if (countCheckPoint % checkPointsPerItem == 0)
        {
            MapManager.Instance.CreateItem(items[countItem % items.Length]);
            countItem++;
        }
    }

    /// <summary>
    /// A kind newly reached comes first; otherwise any kind reached so far, at random.
    /// </summary>
    private string NextEnemy(int distance)
    {
        int reached = distance / newKindDistance + 1;
        if (reached > enemies.Length)
        {
            reached = enemies.Length;
        }
        if (countKind < reached)
        {
            countKind++;
            return enemies[countKind - 1];
        }
        return enemies[Random.Range(0, reached)];
    }
}
