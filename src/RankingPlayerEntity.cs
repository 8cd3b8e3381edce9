/*
 * Fills one leaderboard row: a rank shown as a badge sprite for the top three or as a number label
 * otherwise, the player's name, a distance score and an avatar fetched by user id; another mode
 * swaps the content for a load-more label.
 */
using UnityEngine;
using System.Globalization;
using Facebook.MiniJSON;
public class RankingPlayerEntity : MonoBehaviour {
	public GameObject content;
	public UILabel lbLoadMore;
	private UITexture avatar;
	public UITexture Avatar {
		get { return avatar; }
		set { avatar = value; }
	}

	public void IsLoadMore () {
		content.SetActive (false);
		lbLoadMore.gameObject.SetActive (true);
	}

	public void InitData (int idNumber, PlayerWithScore data) {
		UILabel lbNumber = Utilizer.FindChildByName (transform, "LblNumber").GetComponent<UILabel>();
		UISprite sprNumber = Utilizer.FindChildByName (transform, "Number").GetComponent<UISprite>();
		UILabel lbName = Utilizer.FindChildByName (transform, "lbName").GetComponent<UILabel>();
		UILabel lbScore = Utilizer.FindChildByName (transform, "lbScore").GetComponent<UILabel>();
		this.avatar = Utilizer.FindChildByName (transform, "AvatarTexture").GetComponent<UITexture> ();
		lbNumber.text = idNumber.ToString ();
		// Ranks 1 to 3 use a sprite named rnk_ plus the rank, e.g. rnk_2.
		if (idNumber <= 3) {
			sprNumber.gameObject.SetActive(true);
			lbNumber.gameObject.SetActive(false);
			sprNumber.spriteName = "rnk_" + idNumber.ToString();
		} else {
			sprNumber.gameObject.SetActive(false);
			lbNumber.gameObject.SetActive(true);
		}

		lbName.text = data.user.name;
		// The invariant culture gives comma thousands separators, e.g. 12345 becomes 12,345m.
		lbScore.text = data.score.ToString ("N0", CultureInfo.InvariantCulture) + "m";
		FacebookManager.Instance.GetAvartarById (data.user.id, avatar, 100, 100);
	}

	public void LoadMore () {
		RankingTable.Instance.LoadMore ();
	}
}
