/*
 * Fills one leaderboard row with a rank, a name, a distance score and the Facebook avatar.
 */
using UnityEngine;
using System.Globalization;

public class MyRanking : MonoBehaviour
{
	public UILabel lbNumber;
	public UILabel lbName;
	public UILabel lbScore;
	public UITexture avatar;

	public void InitData(int idNumber, PlayerWithScore data)
	{
		lbNumber.text = idNumber.ToString ();
		lbName.text = data.user.name;
		// With "N0" and the invariant culture, 12345 shows as "12,345m".
		lbScore.text = data.score.ToString ("N0", CultureInfo.InvariantCulture) + "m";

		FacebookManager.Instance.GetAvartarById (data.user.id, avatar, 100, 100);
	}
}
