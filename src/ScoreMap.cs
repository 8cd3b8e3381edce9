/*
 * A map marker for one player's score, placed along the run. Init fills in the labels and marks it
 * as the signed-in Facebook user's own. Update reveals the marker as it nears its score position,
 * spawns the next one, and shows a new-score notice when the player passes their own marker.
 */
using UnityEngine;

public class ScoreMap : MonoBehaviour {
	public UILabel lbName;
	public UILabel lbScore;
	public UITexture avatarTexture;
	
	public GameObject body;
	public GameObject info;
	public GameObject newScore;
	public Hostage hostage;
	private bool isInited;
	MapManager mapManager;
	Transform playerTransform;
	Transform myTransform;
	Transform cameraTransform;
	float scorePos;
	
	public UITexture AvatarTexture
	{
		get
		{
			return avatarTexture;
		}
		set
		{
			avatarTexture = value;
		}
	}
	
	public void Init(PlayerWithScore score, MapManager mapManager)
	{
		body.SetActive(false);
		this.mapManager = mapManager;
		if(score.user.id.Equals(FB.UserId))
		{
			hostage.IsMe = true;
		}
		else
		{
			hostage.IsMe = false;
		}
		lbScore.text = score.score + "m";
		lbName.text = score.user.name;
		
		playerTransform = CharacterManager.Instance.player.transform;
		myTransform = transform;
		cameraTransform = GameManager.Instance.gameCamera.transform;

		isInited = true;
		// Scores are in metres at 10 world units each. A score of 50 sits at x = 500, and the
		// marker is revealed once it reaches x = 460.
		scorePos = score.score * 10f;
	}

	
	void Update()
	{
		if(!isInited)
		{
			return;
		}

		// Markers more than 100 units behind the camera are destroyed.
		if (myTransform.position.x < cameraTransform.position.x - 100f)
		{
			Destroy(gameObject);
		}
		else if((body.activeSelf == false 
			&& scorePos - 40 <= myTransform.position.x))
		{
			myTransform.parent = MapManager.Instance.transform;
			info.transform.parent = body.transform;
			info.transform.position = new Vector3(hostage.transform.position.x, info.transform.position.y, info.transform.position.z);
			lbName.gameObject.SetActive(true);
			body.SetActive(true);
			body.transform.position += new Vector3(30, 0, 0);
			// The next score marker is created only while the player is alive.
			if(CharacterManager.Instance.player.CurrentActionType != ActionType.DIED)
			{
				mapManager.CreateScoreMap();
			}
		}
		else if(newScore != null)
		{
			// Fires once, because newScore stays active after the first pass.
			if( myTransform.position.x <= playerTransform.position.x
				&& hostage.IsMe
				&& !newScore.activeSelf)
			{
				newScore.transform.parent = avatarTexture.transform.parent;
				newScore.SetActive(true);
				playerTransform.GetComponent<PlayerEntity_Scripts>().ShowNewScore(info.transform);
				GameManager.Instance.GetNewScore();
			}
		}
	}
}
