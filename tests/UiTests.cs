/*
 * Shared steps and tests for pausing, replaying, the ranking, the saved profile and sounds, all
 * driven through EngineHost and Program as a player would use them. UiSteps.Log taps the engine
 * log so that later steps can assert on the lines it records. The ranking tests point
 * FB.ScoresPath at a temporary JSON file of friends' scores and read Social for what was reported.
 * The profile tests call Play.Start twice on one file to show what survives a restart.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>What the tests of the interface share: the back key, the pause panel's Quit and the log.</summary>
file static class UiSteps
{
	public static void Back()
	{
		// The key is only seen on the frame that follows, so Back always advances one frame.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Frame();
	}

	/// <summary>Back key, then the pause panel's Quit: the scene reloads to the menu.</summary>
	public static void Quit()
	{
		Back();
		Program.Press("PausePanel/BtnQuit");
		// Two frames give the scene time to reload to the menu before the test reads it.
		Play.Frames(2);
	}

	/// <summary>Every line the game and the stand-ins log from now on.</summary>
	public static List<string> Log()
	{
		List<string> lines = new List<string>();
		// The previous handler is kept and still called, so earlier captures and normal output
		// still receive every line. Nothing here restores it, so the list keeps growing for the
		// rest of the test.
		System.Action<string> log = EngineHost.Log;
		EngineHost.Log = line => { lines.Add(line); log(line); };
		return lines;
	}
}

/// <summary>Pause, continue, replay and exit, and the back key during a run.</summary>
public class PauseTests
{
	[Fact]
	public void BackKeyPausesContinueResumesAndExitSavesTheRunAndShowsTheMenu()
	{
		Play.Start();
		List<string> log = UiSteps.Log();
		Play.Run();
		Program.Joystick(1, 0, 120);
		GameManager.Instance.Money = 25; // the coins picked up in this run
		Play.Frames(1);
		// The distance is read after one more frame. After quitting it must equal the saved Score
		// with "m" added.
		string distance = HUDManager.Instance.TxtDistance.text;
		Assert.NotEqual("0m", distance);

		UiSteps.Back();
		Play.Frames(1);
		Assert.True(HUDManager.Instance.mPanelPause.activeSelf);
		Assert.Equal("PAUSE", HUDManager.Instance.lbPauseTitle.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("MasterAudio: mixer paused", log);

		Program.Press("PausePanel/BtnContinue");
		Assert.False(HUDManager.Instance.mPanelPause.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// Comparing the last indexes proves that the latest resume came after the latest pause.
		Assert.True(log.LastIndexOf("MasterAudio: mixer resumed") > log.LastIndexOf("MasterAudio: mixer paused"));

		UiSteps.Quit();
		Assert.True(HUDManager.Instance.PanelMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// Both Money and SessionMoney hold the run's 25 coins once the run is saved on exit.
		Assert.Equal(25, SaveManager.MyProfile.Money);
		Assert.Equal(25, SaveManager.MyProfile.SessionMoney);
		Assert.Equal(distance, SaveManager.MyProfile.Score + "m");
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void ReplayAfterDeathStartsANewRunAtOnceAndGivesTheShotBusItsVolumeBack()
	{
		Play.Start();
		PlayerEntity_Scripts player = Play.Run();
		GameManager.Instance.Money = 30; // the coins picked up in this run
		// A hit of 1000 kills the player. The 60 frames let the result panel open, and the shot
		// bus is muted while it shows.
		player.GetHit(1000);
		Play.Frames(60);
		Assert.True(HUDManager.Instance.PanelResult.activeSelf);
		Assert.Equal(0f, MasterAudio.GrabBusByName("Shot").volume);

		Program.Press("ResultPanel/BtnReplay");
		Play.Frames(2);

		// Replay gives the bus back its full volume and creates a new player. The coins are kept,
		// and CountGamePlay counts both runs.
		Assert.Equal(1f, MasterAudio.GrabBusByName("Shot").volume);
		Assert.NotSame(player, Play.Player);
		Assert.False(HUDManager.Instance.PanelMenu.activeSelf);
		Assert.False(HUDManager.Instance.PanelResult.activeSelf);
		Assert.Equal(WeaponType.PISTOL, Play.Player.CurrentWeapon.CurrentWeaponType);
		Assert.Equal("100/", HUDManager.Instance.TxtHpPlayerCurrent.text);
		Assert.True(Time.timeScale > 0);
		Assert.Equal(30, SaveManager.MyProfile.Money);
		Assert.Equal(2, SaveManager.MyProfile.CountGamePlay);
		Assert.Empty(Play.Errors);
	}
}

/// <summary>The ranking: sign-in and score report from the menu's ranking button, the friends' scores through Facebook.</summary>
public class RankingTests
{
	static string Scores()
	{
		// GetTempFileName creates the file. It is then overwritten with two friends' scores, 12345
		// and 1, so any score between them ranks second.
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "{\"data\":[{\"score\":12345,\"user\":{\"id\":\"bob\",\"name\":\"Bob\"}},{\"score\":1,\"user\":{\"id\":\"cid\",\"name\":\"Cid\"}}]}");
		return path;
	}

	static List<string> Rows()
	{
		// Each row joins its number, name and score labels with spaces, in the grid's child order.
		return RankingTable.Instance.grid.GetComponentsInChildren<RankingPlayerEntity>().Select(r =>
			string.Join(" ", new[] { "LblNumber", "lbName", "lbScore" }.Select(n => Utilizer.FindChildByName(r.transform, n).GetComponent<UILabel>().text))).ToList();
	}

	static IScore[] Reported()
	{
		// The result is whatever the callback has stored by the time LoadScores returns, and null
		// if the callback has not run yet.
		IScore[] reported = null;
		Social.LoadScores("LEADERBOARD_ID_PLACEHOLDER", scores => reported = scores);
		return reported;
	}

	[Fact]
	public void ASignedInUserPostsTheScoreOnExitIsRankedAndReportsItFromTheRankingButton()
	{
		Play.Start(user: "ann");
		FB.ScoresPath = Scores();
		Play.Run();
		Program.Joystick(1, 0, 120);
		UiSteps.Quit();
		int score = SaveManager.MyProfile.Score;
		// The test relies on the run's score falling strictly between the two friends' scores,
		// which puts ann in second place.
		Assert.True(score > 1 && score < 12345);

		Assert.Equal(new[] { "1 Bob 12,345m", "2 ann " + score + "m", "3 Cid 1m" }, Rows());
		Assert.Equal("ann", RankingTable.Instance.myRanking.lbName.text);
		Assert.Equal("2", RankingTable.Instance.myRanking.lbNumber.text);

		Program.Press("Menu/BtnRanking");

		Assert.True(Social.localUser.authenticated);
		IScore reported = Assert.Single(Reported());
		Assert.Equal("ann", reported.userID);
		Assert.Equal(score, reported.value);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void WithoutAUserNothingIsPostedListedOrReported()
	{
		Play.Start();
		// The chained assignment sets the path and keeps it, so the file's text can be compared at
		// the end to show it was never written.
		string scores = FB.ScoresPath = Scores();
		string before = File.ReadAllText(scores);
		Play.Run();
		Program.Joystick(1, 0, 120);
		UiSteps.Quit();

		Program.Press("Menu/BtnRanking");

		Assert.False(Social.localUser.authenticated);
		Assert.True(MenuScreen.instance.resetDialog.activeSelf);
		Assert.Empty(Rows());
		Assert.Empty(Reported());
		Assert.Equal(before, File.ReadAllText(scores));
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void TheRankingButtonReportsTheAchievementsTheProfileReached()
	{
		Play.Start(user: "ann");
		List<string> log = UiSteps.Log();
		SaveManager.MyProfile.Score = 321;
		SaveManager.MyProfile.CountGamePlay = 12;
		SaveManager.MyProfile.CountKilledEnemy = 150;

		Program.Press("Menu/BtnRanking");

		// Split('.').Last() keeps only the text after the last period of each report line. The
		// expected names are listed in the order they are reported.
		Assert.Equal(new[] { "distance100", "distance300", "play10", "kill100" },
		             log.Where(l => l.StartsWith("Successfully reported achievement")).Select(l => l.Split('.').Last()));
	}

	[Fact]
	public void TheResetDialogOpensUntilTheFirstSignInWhichTheProfileKeeps()
	{
		string profile = Path.GetTempFileName();
		// Deleting the temporary file makes the first start begin with no saved profile. The
		// second start loads the same file without a user.
		File.Delete(profile);
		Play.Start(user: "ann", profile: profile);
		Program.Press("Menu/BtnRanking");
		Assert.True(MenuScreen.instance.resetDialog.activeSelf);
		Program.Press("ResetDialog/BtnClose");

		Play.Start(profile: profile);
		Program.Press("Menu/BtnRanking");

		Assert.False(MenuScreen.instance.resetDialog.activeSelf);
	}
}

/// <summary>The profile kept between starts: money, levels, owned and carried weapons.</summary>
public class ProfileTests
{
	[Fact]
	public void WhatOneStartSavesIsThereAfterAFreshStart()
	{
		string file = Path.GetTempFileName();
		File.Delete(file);
		Play.Start(profile: file);
		Profile profile = SaveManager.MyProfile;
		profile.Money = 4321;
		profile.SetLevel(3, WeaponType.PISTOL);
		profile.SetLevel(2, WeaponType.SHOTGUN);
		Play.Own(WeaponType.SHOTGUN);
		// The carried order is shotgun, then pistol, then an empty slot.
		profile.ListActiveWeapon = new[] { (int)WeaponType.SHOTGUN, (int)WeaponType.PISTOL, -1 };

		// The second start reloads everything from the file, so each value checked afterwards must
		// have been saved.
		Play.Start(profile: file);
		Assert.Equal(4321, SaveManager.MyProfile.Money);
		Program.Press("Menu/BtnShop");
		WeaponInfo shotgun = UIManager.Instance.selectWeaponManager.listWeaponInfo[(int)WeaponType.SHOTGUN];
		Assert.False(Utilizer.FindChildByName(shotgun.transform, "BtnPurchase").gameObject.activeSelf);
		Assert.Equal(2, shotgun.Level);
		Program.Press("WeaponSelect/BtnPlay");
		Play.Frames(30);

		// Magazines at those levels: 6 + 1 * 6 / 20 = 6 and 12 + 2 * 12 / 20 = 13.
		HUDManager hud = HUDManager.Instance;
		// The HUD follows the carried order, and the empty slot shows blank text.
		Assert.Equal(new[] { "lv.2", "lv.3", "" }, hud.TxtLevel.Select(l => l.text));
		Assert.Equal(new[] { "/6", "/13", "" }, hud.TxtBulletMax.Select(l => l.text));
		Assert.Equal(WeaponType.SHOTGUN, Play.Player.CurrentWeapon.CurrentWeaponType);
		Assert.Empty(Play.Errors);
	}
}

/// <summary>The game's sounds reaching the audio stand-in: the groups started and the buses they are on.</summary>
public class SoundTests
{
	[Fact]
	public void ShotsReloadRicochetExplosionPickupsAndIdleWeaponsPlayTheirGroupsOnTheirBuses()
	{
		Play.Start();
		Play.Own(WeaponType.CHAINSAW);
		SaveManager.MyProfile.ListActiveWeapon = new[] { (int)WeaponType.PISTOL, (int)WeaponType.CHAINSAW, -1 };
		List<string> log = UiSteps.Log();
		PlayerEntity_Scripts player = Play.Run();
		// The oil barrel is placed 20 units to the player's right. Three taps at its screen
		// position, each followed by 25 frames, give the shot, ricochet and explosion sounds.
		Vector3 barrel = player.transform.position + new Vector3(20, 0, 0);
		Play.Spawn("Map/Oil", barrel);
		Play.Frames(10);
		for (int i = 0; i < 3; i++)
		{
			Program.Tap(GameManager.Instance.gameCamera.WorldToScreenPoint(barrel));
			Play.Frames(25);
		}
		Program.Press("HUD/Slot0");
		// The coin is placed on the player so that the next frames pick it up. Slot 1 then
		// switches to the chainsaw for its idle loop.
		GameObject coin = (GameObject)Object.Instantiate(MyPrefabManager.GetCommonPrefabPath("Coin"));
		coin.transform.position = player.transform.position;
		Play.Frames(5);
		Program.Press("HUD/Slot1");
		Play.Frames(10);

		foreach (string group in new[] { "pistol_shot", "ricochet_bullet", "rocket_explode", "pistol_reload", "coin" })
			Assert.Contains("MasterAudio: play " + group + " on bus Shot, volume 1", log);
		// The idle loop is logged with a position ("at ...") and as looped on the Weapon_Idle bus.
		Assert.Contains(log, l => l.StartsWith("MasterAudio: play chainsaw_idle at ") && l.EndsWith(" on bus Weapon_Idle, volume 1, looped"));
		// No sound the game asked for was missing a group.
		Assert.DoesNotContain(log, l => l.StartsWith("MasterAudio: no sound group"));
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void AMachineLoopsItsSoundWhileAliveAndTheLoopStopsWhenItDies()
	{
		Play.Start();
		List<string> log = UiSteps.Log();
		Play.Run();
		CharacterManager.Instance.CreateEnemy("DroneEnemy");
		BaseEnemy drone = CharacterManager.Instance.ListEnemies[0];
		Play.Frames(30);
		// Over 30 frames the fly loop starts exactly once.
		Assert.Equal(1, log.Count(l => l == "MasterAudio: play drone_fly on bus Shot, volume 1, looped"));

		// Damage equal to the drone's current HP kills it.
		drone.GetShootAtContact(drone.CurrentHp, drone.transform.position);
		Play.Frames(70);

		// The loop stops as soon as the dead drone stops asking for it, before its wreck explodes a second later.
		int die = log.IndexOf("MasterAudio: play drone_die on bus Shot, volume 1");
		int stop = log.IndexOf("MasterAudio: stop drone_fly");
		int explode = log.IndexOf("MasterAudio: play grenade_explode on bus Shot, volume 1");
		// If the assertion fails, the message shows the three indexes.
		Assert.True(die >= 0 && die < stop && stop < explode, die + " < " + stop + " < " + explode);
		Assert.Empty(Play.Errors);
	}
}
