using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The run: the joystick moves the player (run, jump and land, rush) with the camera and the distance
/// following, and the distance brings enemies (CheckPointManager, CharacterManager) that shoot, die, count,
/// drop coins and go; and the rules of enemy levels and of the kill and coin caps.
/// </summary>
public class RunTests
{
	[Fact]
	public void TheJoystickRunsRightJumpsAndLandsTheRushSpeedsUpAndTheCameraAndDistanceFollow()
	{
		Play.Start();
		PlayerEntity_Scripts player = Play.Run();
		Transform camera = GameManager.Instance.gameCamera.transform;
		float x = player.transform.position.x;

		Program.Joystick(1, 0, 60);
		Assert.True(player.transform.position.x > x + 20);
		Assert.Equal(player.transform.position.x + 15, camera.position.x, 0.5f);
		Assert.Equal((int)(camera.position.x / 10) + "m", HUDManager.Instance.TxtDistance.text);
		Assert.NotEqual("0m", HUDManager.Instance.TxtDistance.text);

		Program.Joystick(0, 1, 3);
		Assert.Equal(ActionType.JUMP_START, player.CurrentActionType);
		Assert.True(player.transform.position.y > 3);
		List<ActionType> actions = new List<ActionType>();
		for (int frame = 0; frame < 90; frame++)
		{
			Play.Frames(1);
			if (actions.Count == 0 || actions[actions.Count - 1] != player.CurrentActionType) actions.Add(player.CurrentActionType);
		}
		Assert.Contains(ActionType.JUMP_END, actions);
		Assert.Equal(2.3f, player.transform.position.y, 0.1f);

		x = player.transform.position.x;
		Program.Joystick(1, 0, 12);
		float run = player.transform.position.x - x;
		x = player.transform.position.x;
		Program.Press("HUD/BtnRush");
		Program.Joystick(1, 0, 12);
		Assert.True(player.transform.position.x - x > 1.5f * run);
		Assert.Contains("player_rush", Play.Sounds);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void TheDistanceBringsAnEnemyThatDiesCountsDropsACoinTakenOnContactAndIsRemoved()
	{
		Play.Start();
		Play.Run();
		for (int i = 0; i < 20 && CharacterManager.Instance.ListEnemies.size == 0; i++) Program.Joystick(1, 0, 10);
		Assert.Equal(1, CharacterManager.Instance.ListEnemies.size);
		BaseEnemy enemy = CharacterManager.Instance.ListEnemies[0];
		Assert.Equal(EnemyType.PISTOL_ENEMY, enemy.CurrentEnemyType);

		// It walks in and stops within shooting range of the player.
		Play.Frames(400);
		for (int i = 0; i < 5 && enemy.CurrentHp > 0; i++)
		{
			Program.Tap(CombatTests.OnScreen(enemy.transform.position));
			Play.Frames(30);
		}
		Assert.Equal(ActionType.DIED, enemy.CurrentActionType);
		Assert.Equal("1", HUDManager.Instance.TxtKillNumber.text);
		CoinEntity coin = Object.FindObjectOfType<CoinEntity>();
		Assert.NotNull(coin);
		int money = coin.Money;

		for (int i = 0; i < 20 && HUDManager.Instance.TxtCoin.text == "0"; i++) Program.Joystick(1, 0, 5);
		Assert.Equal(money.ToString(), HUDManager.Instance.TxtCoin.text);
		Play.Frames(60);
		Assert.True(enemy == null);
		Assert.Equal(0, CharacterManager.Instance.ListEnemies.size);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void AnEnemysLevelRisesEveryHundredMetresAndScalesItsStats()
	{
		Play.Start();
		Play.Run();
		// CharacterManager passes the distance run to Init; far distances are given here.
		// Level 3 at 250 m: HP 95 doubled, defence 10 up a fifth, money 15 unchanged below level 11.
		BaseEnemy enemy = CombatTests.Enemy(30);
		enemy.Init(250);
		Assert.Equal(3, enemy.Level);
		Assert.Equal(190, enemy.MaxHP);
		Assert.Equal(190, enemy.CurrentHp);
		Assert.Equal(12, enemy.Defence);
		Assert.Equal(15, enemy.Money);

		// Level 11: money doubled, attack times cut below zero and held at zero.
		enemy.Init(1000);
		Assert.Equal(11, enemy.Level);
		Assert.Equal(30, enemy.Money);
		Assert.Equal(0, enemy.MinTimeAttack);
		Assert.Equal(0, enemy.MaxTimeAttack);
	}

	[Fact]
	public void KillsStopAt9999AndCoinsAt999999()
	{
		Play.Start();
		Play.Run();
		GameManager.Instance.CountEnemyKilled = 10000;
		GameManager.Instance.Money = 1000000;
		Play.Frames(1);
		Assert.Equal("9,999", HUDManager.Instance.TxtKillNumber.text);
		Assert.Equal("999,999", HUDManager.Instance.TxtCoin.text);
		Assert.Equal(9999, SaveManager.MyProfile.CountKilledEnemy);
	}
}
