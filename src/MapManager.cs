using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the level as the camera advances: ground pieces ahead of the view, then in turn a fence, an
/// oil barrel, a prison with its hostage and a tower, and removes what falls far behind. It also
/// chains the friends' best-distance markers, one ScoreMap after another.
/// </summary>
public class MapManager : MonoBehaviour
{
    public static MapManager Instance { get; private set; }

    /// <summary>
    /// Width of one "MeshPiece"; pieces are laid edge to edge with their top at y = 0.
    /// </summary>
    private const float pieceWidth = 80f;
    // Ground reaches this far right of the camera; things this far left of it are removed.
    private const float groundAhead = 240f;
    private const float removeBehind = 240f;
    // Obstacles appear just past the right edge of the 160-unit view.
    private const float obstacleAhead = 100f;
    // Markers wait at the right edge of the view until their distance comes up.
    private const float scoreMapAhead = 80f;
    // Distances in metres, as GameManager.GetDistance counts them.
    private const int firstObstacle = 10;
    private const int obstacleDistance = 15;
    private static readonly string[] obstacles = { "Fence", "Oil", "Prison", "Tower" };

    private BetterList<Transform> listObstructions;
    private Transform cameraTransform;
    private float nextPieceX;
    private int nextObstacle;
    private int countObstacle;
    private List<PlayerWithScore> listFriendScores;
    private int countScoreMap;

    /// <summary>
    /// Fences, barrels and towers still standing; enemies stop short of them.
    /// </summary>
    public BetterList<Transform> ListObstructions
    {
        get { return listObstructions; }
    }

    void Awake()
    {
        Instance = this;
        // Made once: each enemy keeps a reference to this list.
        listObstructions = new BetterList<Transform>();
    }

    public void Init()
    {
        cameraTransform = GameManager.Instance.gameCamera.transform;
        nextPieceX = cameraTransform.position.x - removeBehind;
        nextObstacle = firstObstacle;
        countObstacle = 0;
        LayGround();
        InitData();
    }

    public void DoUpdate()
    {
        LayGround();

        if (GameManager.Instance.GetDistance() >= nextObstacle)
        {
            CreateObstacle(obstacles[countObstacle % obstacles.Length]);
            countObstacle++;
            nextObstacle += obstacleDistance;
        }

        RemoveBehind();
    }

    /// <summary>
    /// Starts the chain of friends' markers, lowest score first. It starts once: later calls do
    /// nothing after the first marker is out. Nothing when not signed in.
    /// </summary>
    public void InitData()
    {
        if (countScoreMap > 0 || !FB.IsLoggedIn || FacebookManager.Instance.ListFriendScores == null)
        {
            return;
        }
        listFriendScores = new List<PlayerWithScore>(FacebookManager.Instance.ListFriendScores);
        listFriendScores.Sort((a, b) => a.score.CompareTo(b.score));
        CreateScoreMap();
    }

    /// <summary>
    /// Puts out the next friend's marker, riding with the camera at the right edge of the view;
    /// the marker drops off when its distance comes up and then asks for the next one.
    /// </summary>
    public void CreateScoreMap()
    {
        if (countScoreMap >= listFriendScores.Count)
        {
            return;
        }
        Vector3 position = new Vector3(cameraTransform.position.x + scoreMapAhead, 0, 0);
        GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("ScoreMap"), position, Quaternion.identity) as GameObject;
        go.name = "ScoreMap";
        go.transform.parent = cameraTransform;
        go.GetComponent<ScoreMap>().Init(listFriendScores[countScoreMap], this);
        countScoreMap++;
    }

    private void LayGround()
    {
        while (nextPieceX < cameraTransform.position.x + groundAhead)
        {
            GameObject piece = Instantiate(MyPrefabManager.GetObjectPrefabPath("Map/MeshPiece"), new Vector3(nextPieceX, 0, 0), Quaternion.identity) as GameObject;
            // Characters, items and the player's ground check know the ground by this name.
            piece.name = "MeshPiece";
            piece.transform.parent = transform;
            nextPieceX += pieceWidth;
        }
    }

    /// <summary>
    /// Fences, barrels and towers register themselves as obstructions when enabled; the name is
    /// kept because characters and barrels recognise them by it.
    /// </summary>
    private void CreateObstacle(string obstacleName)
    {
        Vector3 position = new Vector3(cameraTransform.position.x + obstacleAhead, 0, 0);
        GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Map/" + obstacleName), position, Quaternion.identity) as GameObject;
        go.name = obstacleName;
        go.transform.parent = transform;
    }

    /// <summary>
    /// Destroys ground, obstacles, prisons and pickups left far behind the camera, taking them and
    /// a tower's sniper off the lists first.
    /// </summary>
    private void RemoveBehind()
    {
        float limit = cameraTransform.position.x - removeBehind;
        foreach (Transform child in transform)
        {
            if (child.position.x < limit)
            {
                listObstructions.Remove(child);
                if (child.name.Equals("Tower"))
                {
                    Transform towerEnemy = Utilizer.FindChildByName(child, "MachineEnemy");
                    listObstructions.Remove(towerEnemy);
                    CharacterManager.Instance.DeleteEnemy(towerEnemy.GetComponent<BaseEnemy>());
                }
                Destroy(child.gameObject);
            }
        }
    }
}
