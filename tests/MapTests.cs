using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level around the player (MapManager and the map prefabs): the ground laid as he runs, the obstacles laid in
/// turn (the fence, the oil barrel, the tower with its gift box, the prison with its hostage), and the friends'
/// best-distance markers with the new-score fever.
/// </summary>
public class MapTests
{
	static PlayerEntity_Scripts Player { get { return Play.Player; } }

	/// <summary>An obstacle placed as MapManager places one: the copy keeps the name characters know it by.</summary>
	static GameObject Obstacle(string name, Vector3 position)
	{
		GameObject go = Play.Spawn("Map/" + name, position);
		go.name = name;
		return go;
	}

	/// <summary>A leg of the run: 10 frames running right, then a shot at the nearest enemy ahead unless an obstacle is nearer.</summary>
	internal static void Leg()
	{
		Program.Joystick(1, 0, 10);
		if (Player.CurrentWeapon.BulletCurrent == 0) Program.Press("Slot0");
		float x = Player.transform.position.x, end = float.MaxValue;
		Vector3? aim = null;
		foreach (Transform obstacle in MapManager.Instance.ListObstructions) if (obstacle.position.x > x) end = Math.Min(end, obstacle.position.x);
		foreach (BaseEnemy enemy in CharacterManager.Instance.ListEnemies)
		{
			Vector3 at = enemy.transform.position;
			if (enemy.CurrentHp > 0 && at.x > x && at.x < end) { end = at.x; aim = at; }
		}
		if (aim != null) Program.Tap(CombatTests.OnScreen(aim.Value + Vector3.up));
	}

	/// <summary>Runs legs until the game has put an object of the type in the scene.</summary>
	internal static T RunTo<T>() where T : Component
	{
		T found = null;
		for (int leg = 0; leg < 80 && (found = UnityEngine.Object.FindObjectOfType<T>()) == null; leg++) Leg();
		return found;
	}

	/// <summary>Taps the play area at a world point until done, a shot at a time, reloading when the gun is empty.</summary>
	internal static void ShootAt(Vector3 point, Func<bool> done)
	{
		for (int shot = 0; shot < 40 && !done(); shot++)
		{
			if (Player.CurrentWeapon.BulletCurrent == 0)
			{
				Program.Press("Slot0");
				Play.Frames(100);
			}
			Program.Tap(GameManager.Instance.gameCamera.WorldToScreenPoint(point));
			for (int frame = 0; frame < 30 && !done(); frame++) Play.Frames(1);
		}
	}

	static bool Listed<T>(BetterList<T> list, T item)
	{
		foreach (T element in list)
			if (Equals(element, item)) return true;
		return false;
	}

	[Fact]
	public void GroundIsLaidUnderThePlayerAndAcrossTheViewAsHeRunsAndRemovedFarBehind()
	{
		Play.Start();
		Play.Run();
		for (int leg = 0; leg < 4; leg++)
		{
			Program.Joystick(1, 0, 100);
			List<float> pieces = new List<float>();
			foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
				if (c.name == "MeshPiece") pieces.Add(c.transform.position.x);
			float camera = GameManager.Instance.gameCamera.transform.position.x;
			// Each 80-wide piece is centred on its x; the view is 160 wide around the camera.
			foreach (float x in new[] { Player.transform.position.x, camera - 80, camera, camera + 80 })
				Assert.Contains(pieces, piece => Math.Abs(piece - x) <= 40);
			Assert.All(pieces, piece => Assert.True(piece >= camera - 250, "piece at " + piece + " left behind"));
			Assert.Equal(2.3f, Player.transform.position.y, 1);
		}
		// Far enough that the ground laid at the start ran out long ago.
		Assert.True(GameManager.Instance.GetDistance() >= 14);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void AtTenMetresAFenceIsLaidThatBlocksThePlayerUntilShotDownAndFifteenMetresOnAnOilBarrel()
	{
		Play.Start();
		Play.Run();
		// Laid 100 ahead of the camera as the distance reaches 10 m.
		FenceEntity_Scripts entity = RunTo<FenceEntity_Scripts>();
		GameObject fence = entity.gameObject;
		Assert.Equal(200, fence.transform.position.x, 1f);

		for (int leg = 0; leg < 40 && !Player.ForceStop; leg++) Leg();
		Assert.True(Player.ForceStop);
		Assert.True(Player.transform.position.x < fence.transform.position.x - 2);
		Assert.True(Listed(MapManager.Instance.ListObstructions, fence.transform));

		ShootAt(fence.transform.position + new Vector3(0, 4, 0), () => entity.CurrentHp <= 0);
		Assert.Equal(ActionType.DIED, entity.CurrentActionType);
		Assert.True(entity.CurrentAnimator.IsPlaying("Cracked"));
		Assert.Contains("fence_explode", Play.Sounds);

		Play.Frames(40);
		Assert.True(fence.activeSelf);
		Assert.True(fence.GetComponent<tk2dSprite>().color.a < 1);
		Play.Frames(30);
		Assert.False(fence.activeSelf);
		Assert.False(Listed(MapManager.Instance.ListObstructions, fence.transform));
		Assert.False(Player.ForceStop);

		Program.Joystick(1, 0, 60);
		Assert.True(Player.transform.position.x > fence.transform.position.x + 5);
		// Obstacles come in turn every 15 m: next the oil barrel, at 25 m.
		Assert.Equal(350, RunTo<OilEntity>().transform.position.x, 1f);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void AnOilBarrelShotToPiecesExplodesAndDamagesTheEnemyBesideIt()
	{
		Play.Start();
		Play.Run();
		CharacterManager.Instance.CreateEnemy("PistolEnemy");
		BaseEnemy enemy = CharacterManager.Instance.ListEnemies[0];
		// The enemy walks in and stops within shooting range of the player.
		Play.Frames(400);
		GameObject oil = Obstacle("Oil", new Vector3(enemy.transform.position.x - 4, 0, 0));
		OilEntity barrel = oil.GetComponent<OilEntity>();
		Play.Frames(30);
		float enemyHp = enemy.CurrentHp;

		ShootAt(oil.transform.position + new Vector3(0, 2, 0), () => barrel.CurrentHp <= 0);
		Assert.Equal("oil_barrel_explode", oil.GetComponent<tk2dSprite>().spriteName);
		Assert.Contains("rocket_explode", Play.Sounds);
		// Attack 500 against the enemy's Defence 10: 250 - 10 / 4.
		Assert.Equal(enemyHp - 247.5f, enemy.CurrentHp);
		Assert.Equal(ActionType.DIED, enemy.CurrentActionType);
		Assert.Equal(1, GameManager.Instance.CountEnemyKilled);

		Play.Frames(100);
		Assert.False(oil.activeSelf);
		Assert.False(Listed(MapManager.Instance.ListObstructions, oil.transform));
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void ADestroyedTowerRaisesTheStageAndDropsAGiftBoxWorthTheStageInCoins()
	{
		Play.Start();
		Play.Run();
		// Beyond the reach (50) of the tower's sniper.
		GameObject tower = Obstacle("Tower", Player.transform.position + new Vector3(57, 0, 0));
		TowerEntity entity = tower.GetComponent<TowerEntity>();
		TowerEnemy sniper = tower.GetComponentInChildren<TowerEnemy>();
		Assert.Equal("1", Utilizer.FindChildByName(tower.transform, "LblLevel").GetComponent<EasyFontTextMesh>().Text);
		Assert.True(sniper.gameObject.activeSelf);
		Assert.True(Listed(CharacterManager.Instance.ListEnemies, (BaseEnemy)sniper));

		ShootAt(tower.transform.position + new Vector3(0, 5, 0), () => entity.CurrentHp <= 0);
		Assert.Equal(2, GameManager.Instance.LevelStage);
		Assert.Equal(2, CharacterManager.Instance.StageLevel);
		Assert.Equal(ActionType.DIED, sniper.CurrentActionType);
		Assert.Contains("tower_explode", Play.Sounds);
		BoxGift box = UnityEngine.Object.FindObjectOfType<BoxGift>();
		Assert.NotNull(box);
		Assert.Equal(tower.transform.position.x, box.transform.position.x, 1);
		// The tower's coin and its sniper's drop where they stood.
		CoinEntity[] coins = UnityEngine.Object.FindObjectsOfType<CoinEntity>();
		Assert.Equal(2, coins.Length);
		Assert.All(coins, coin => Assert.Equal(tower.transform.position.x, coin.transform.position.x, 1));

		Play.Frames(70);
		Assert.False(tower.activeSelf);
		Assert.False(Listed(MapManager.Instance.ListObstructions, tower.transform));

		// The player runs to the box, which pays the stage's 2 × 1000 coins, and takes the coins beside it.
		int money = GameManager.Instance.Money + coins.Sum(coin => coin.Money);
		for (int leg = 0; leg < 30 && (box != null || coins.Any(coin => coin != null)); leg++) Program.Joystick(1, 0, 10);
		Assert.True(box == null);
		Assert.Equal(2000, GameManager.Instance.Money - money);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ToyEntity>());
		Play.Frames(5);
		Assert.Equal(GameManager.Instance.Money.ToString("N0", System.Globalization.CultureInfo.InvariantCulture), HUDManager.Instance.TxtCoin.text);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void TouchingAPrisonFadesItAndFreesAHostageWhoRunsWithThePlayerAndFights()
	{
		Play.Start();
		Play.Run();
		GameObject prison = Obstacle("Prison", Player.transform.position + new Vector3(12, -2.3f, 0));
		Hostage hostage = prison.GetComponentInChildren<Hostage>();

		Program.Joystick(1, 0, 30);
		Assert.True(prison.GetComponent<TweenAlphaTk2d>().enabled);
		Assert.False(prison.GetComponent<Collider>().enabled);

		Play.Frames(40);
		Assert.True(prison == null);
		Assert.Contains("open_jail", Play.Sounds);
		Assert.Same(CharacterManager.Instance.transform, hostage.transform.parent);
		Assert.True(Listed(CharacterManager.Instance.ListHostage, (CharacterEntity)hostage));
		Assert.Equal(Player.gameObject.layer, hostage.gameObject.layer);
		Assert.NotNull(hostage.CurrentWeapon);

		float start = hostage.transform.position.x;
		Program.Joystick(1, 0, 120);
		Assert.True(hostage.transform.position.x > start + 20);

		// Three enemies instead of the one the run brought; the player holds fire, the hostage shoots the nearest, here
		// the first, behind him.
		CharacterManager.Instance.DeleteEnemy(CharacterManager.Instance.ListEnemies[0]);
		BaseEnemy[] enemies = new BaseEnemy[3];
		float[] away = { -10, 40, 25 };
		for (int i = 0; i < 3; i++)
		{
			CharacterManager.Instance.CreateEnemy("PistolEnemy");
			enemies[i] = CharacterManager.Instance.ListEnemies[i];
			enemies[i].transform.position = hostage.transform.position + new Vector3(away[i], 0, 0);
			enemies[i].ForceFollowPlayer = true;
		}
		for (int frame = 0; frame < 800 && enemies[0].CurrentHp == enemies[0].MaxHP; frame++) Play.Frames(1);
		Assert.True(enemies[0].CurrentHp < enemies[0].MaxHP);
		Assert.Equal(enemies[2].MaxHP, enemies[2].CurrentHp);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void FenceAndTowerHpBarsClipByTheLostFractionAndTheTowerScalesWithTheStage()
	{
		Play.Start();
		Play.Run();
		FenceEntity_Scripts fence = Obstacle("Fence", new Vector3(30, 0, 0)).GetComponent<FenceEntity_Scripts>();
		Assert.False(fence.HpBar.gameObject.activeSelf);
		fence.GetShootAtContact(30, Vector3.zero);
		Assert.True(fence.HpBar.gameObject.activeSelf);
		Assert.Equal(new Rect(-0.25f, 0, 1, 1), fence.HpBarContent.ClipRect);
		fence.GetShootAtContact(100, Vector3.zero);
		Assert.Equal(ActionType.DIED, fence.CurrentActionType);
		// A broken fence takes no more shots.
		fence.GetShootAtContact(100, Vector3.zero);
		Assert.Equal(-10f, fence.CurrentHp);

		// After one tower has fallen the next is a stage stronger: 280 HP × 1.5.
		GameManager.Instance.LevelStage = 2;
		GameObject tower = Obstacle("Tower", new Vector3(60, 0, 0));
		TowerEntity entity = tower.GetComponent<TowerEntity>();
		Assert.Equal("2", Utilizer.FindChildByName(tower.transform, "LblLevel").GetComponent<EasyFontTextMesh>().Text);
		Assert.Equal(420f, entity.MaxHP);
		entity.GetShootAtContact(105, Vector3.zero);
		Assert.Equal(new Rect(-0.25f, 0, 1, 1), entity.HpBarContent.ClipRect);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void SignedInTheFriendsBestDistancesStandAlongTheCourseAndPassingOnesOwnBringsNewScoreAndFever()
	{
		string scores = Path.GetTempFileName();
		File.WriteAllText(scores, "{'data':[{'score':16,'user':{'id':'b','name':'Bob'}},{'score':19,'user':{'id':'me','name':'Me'}},{'score':14,'user':{'id':'a','name':'Ann'}}]}".Replace('\'', '"'));
		Play.Start("me", scores: scores);
		Play.Run();
		// The user runs past his own best, which the HUD shows as 19m.
		for (int leg = 0; leg < 80 && HUDManager.Instance.TxtDistance.text != "19m"; leg++) Leg();

		List<ScoreMap> markers = new List<ScoreMap>(UnityEngine.Object.FindObjectsOfType<ScoreMap>());
		markers.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		Assert.Equal(new[] { "Ann 14m", "Bob 16m", "Me 19m" }, markers.ConvertAll(m => m.lbName.text + " " + m.lbScore.text));
		Assert.All(markers, m => Assert.True(m.body.activeSelf));
		// Only one's own marker, passed, shows the new score.
		Assert.Equal(new[] { false, false, true }, markers.ConvertAll(m => m.newScore.activeSelf));
		Assert.True(HUDManager.Instance.newScore.activeSelf);
		Assert.True(Player.IsFeverTime);
		Assert.Empty(Play.Errors);
	}
}
