/*
 * Side-scrolling camera follow. While the player is alive and time is running, the camera is kept
 * 15 units ahead of the player on x whenever the player comes within that distance, and the
 * backgrounds scroll by a fixed step each time it advances. Vertically the camera moves by 0.05
 * per frame to keep the player's screen y between 43% and 48% of screen height.
 */
using UnityEngine;

public class GameViewCameraManager : MonoBehaviour
{
    public Transform playerTransform;
    private Camera gameCamera; 
    /// <summary>
    /// Horizontal lead of the camera over the player, also used to size the background step.
    /// </summary>
    private float range = 15f;
    private float playerScrPointPos;
    private Transform myTransform;
    private float topBoundCameraPos, bottomBoundCameraPos;
    public PlayerEntity_Scripts player;
    private Vector3 stepVector;

    // Use this for initialization
    void Start () 
    {
        myTransform = transform;
        gameCamera = GetComponent<Camera>();
        BackgroundManager.Instance.MoveAll(range / 7000f);
        player = playerTransform.GetComponent<PlayerEntity_Scripts>();
        // Pixel bounds are computed once in Start. For a 1080-pixel screen the top is 518.4 and
        // the bottom is 464.4.
        topBoundCameraPos = Screen.height * 0.48f;
        bottomBoundCameraPos = Screen.height * 0.43f;
        stepVector = new Vector3(0, 0.05f, 0);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Following stops when the player dies or the game is paused.
        if (player.CurrentActionType == ActionType.DIED || Time.timeScale == 0f)
        {
            return;
        }

        playerScrPointPos = gameCamera.WorldToScreenPoint(playerTransform.position).y;
        // The new x (player + 15) always exceeds the old camera x here, so the camera only
        // advances. For example, with the camera at 100 and the player at 86 (more than 85), the
        // camera moves to 101.
        if (playerTransform.position.x > myTransform.position.x - range)
        {
            BackgroundManager.Instance.MoveAll(range / 7000f); //range = перемещение камеры по оси X // 7000 = коэффицент скорости перемещения фонов
            if (playerScrPointPos > topBoundCameraPos)
                myTransform.position = new Vector3(playerTransform.position.x + range, myTransform.position.y + 0.05f, myTransform.position.z);

            else if (playerScrPointPos < bottomBoundCameraPos)
                myTransform.position = new Vector3(playerTransform.position.x + range, myTransform.position.y - 0.05f, myTransform.position.z);

            else
                myTransform.position = new Vector3(playerTransform.position.x + range, myTransform.position.y, myTransform.position.z);
        }
        else
        {
            // Behind the trigger zone, only the vertical correction is applied, using the same
            // 0.05 step.
            if (playerScrPointPos > topBoundCameraPos)
            {
                myTransform.position += stepVector;
            }
            else
                if (playerScrPointPos < bottomBoundCameraPos)
                {
                    myTransform.position -= stepVector;
                }
        }
    }
}
