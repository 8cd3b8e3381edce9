using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The friends' ranking: one row per player, a page at a time with a load-more row at the end, and
/// the player's own place in MyRanking.
/// </summary>
public class RankingTable : MonoBehaviour
{
	private const int PAGE_SIZE = 10;

	public static RankingTable Instance { get; private set; }

	/// <summary>
	/// A row: RankingPlayerEntity with the children it looks up.
	/// </summary>
	public GameObject rowPrefab;
	/// <summary>
	/// Parent of the rows, which stack downwards rowHeight apart.
	/// </summary>
	public Transform grid;
	public float rowHeight = 60f;
	public MyRanking myRanking;

	private List<PlayerWithScore> listScores;
	private int countShown;
	private RankingPlayerEntity loadMoreRow;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Lists the scores, highest first, from the first page.
	/// </summary>
	public void InitData(List<PlayerWithScore> scores)
	{
		foreach(Transform row in grid)
		{
			Destroy(row.gameObject);
		}
		listScores = scores;
		countShown = 0;

		int myIndex = scores.FindIndex(s => s.user.id == FB.UserId);
		myRanking.gameObject.SetActive(myIndex >= 0);
		if(myIndex >= 0)
		{
			myRanking.InitData(myIndex + 1, scores[myIndex]);
		}

		ShowNextPage();
	}

	/// <summary>
	/// Replaces the load-more row with the next page.
	/// </summary>
	public void LoadMore()
	{
		Destroy(loadMoreRow.gameObject);
		loadMoreRow = null;
		ShowNextPage();
	}

	private void ShowNextPage()
	{
		int end = Mathf.Min(countShown + PAGE_SIZE, listScores.Count);
		for(; countShown < end; countShown++)
		{
			CreateRow(countShown).InitData(countShown + 1, listScores[countShown]);
		}
		if(countShown < listScores.Count)
		{
			loadMoreRow = CreateRow(countShown);
			loadMoreRow.IsLoadMore();
		}
	}

	private RankingPlayerEntity CreateRow(int index)
	{
		GameObject row = Instantiate(rowPrefab) as GameObject;
		row.transform.parent = grid;
		row.transform.localPosition = new Vector3(0, -index * rowHeight, 0);
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		return row.GetComponent<RankingPlayerEntity>();
	}
}
