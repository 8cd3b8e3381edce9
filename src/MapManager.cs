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
    // Pickups start ahead of the camera and above the top of the view.
    private const float itemAhead = 60f;
    private const float itemAbove = 50f;
    // Markers wait at the right edge of the view until their distance comes up.
    private const float scoreMapAhead = 80f;
    // Distances in metres, as GameManager.GetDistance counts them.
    private const int firstObstacle = 10;
    private const int obstacleDistance = 15;
    private static readonly string[] obstacles = { "Fence", "Oil", "Prison", "Tower" };

    private BetterList<Transform> listObstructions;
    // Everything laid or dropped here, until it is removed.
    private BetterList<Transform> listMapObjects;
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
        listMapObjects = new BetterList<Transform>();
    }

    public void Init()
    {
        cameraTransform = GameManager.Instance.gameCamera.transform;
        nextPieceX = cameraTransform.position.x - removeBehind;
        nextObstacle = firstObstacle;
        countObstacle = 0;
        LayGround();
    }

    public void DoUpdate()
    {
        // The friends' scores may come in after Init; the chain starts once they are there.
        InitData();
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
        // UIManager may start the chain before Init has run, so the camera is looked up here.
        Transform gameCameraTransform = GameManager.Instance.gameCamera.transform;
        Vector3 position = new Vector3(gameCameraTransform.position.x + scoreMapAhead, 0, 0);
        GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("ScoreMap"), position, Quaternion.identity) as GameObject;
        go.name = "ScoreMap";
        go.transform.parent = gameCameraTransform;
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
            listMapObjects.Add(piece.transform);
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
        listMapObjects.Add(go.transform);
    }

    /// <summary>
    /// Drops a pickup from above the top of the view, ahead of the player; it floats down on its
    /// parachute.
    /// </summary>
    public void CreateItem(string itemName)
    {
        Vector3 position = new Vector3(cameraTransform.position.x + itemAhead, cameraTransform.position.y + itemAbove, 0);
        GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Item/" + itemName), position, Quaternion.identity) as GameObject;
        go.GetComponent<BaseItem>().Init(transform);
        listMapObjects.Add(go.transform);
    }

    /// <summary>
    /// Destroys ground, obstacles, prisons and pickups left far behind the camera, taking them and
    /// a tower's sniper off the lists first. Opened prisons and taken pickups destroy themselves
    /// and only leave the list.
    /// </summary>
    private void RemoveBehind()
    {
        float limit = cameraTransform.position.x - removeBehind;
        for (int i = listMapObjects.size - 1; i >= 0; i--)
        {
            Transform mapObject = listMapObjects[i];
            if (mapObject == null)
            {
                listMapObjects.Remove(mapObject);
            }
            else if (mapObject.position.x < limit)
            {
                listObstructions.Remove(mapObject);
                if (mapObject.name.Equals("Tower"))
                {
                    Transform towerEnemy = Utilizer.FindChildByName(mapObject, "MachineEnemy");
                    listObstructions.Remove(towerEnemy);
                    CharacterManager.Instance.DeleteEnemy(towerEnemy.GetComponent<BaseEnemy>());
                }
                listMapObjects.Remove(mapObject);
                Destroy(mapObject.gameObject);
            }
        }
    }
}
