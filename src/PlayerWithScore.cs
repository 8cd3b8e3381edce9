/// <summary>
/// A player's best distance on the friends' board: the player's id and name, and the score in
/// metres.
/// </summary>
public class PlayerWithScore
{
	public User user;
	public int score;

	/// <summary>
	/// The player the score belongs to.
	/// </summary>
	public class User
	{
		public string id;
		public string name;
	}
}
