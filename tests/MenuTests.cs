using UnityEngine;
using Xunit;

/// <summary>The title menu: shown at start with time stopped; Play starts the run.</summary>
public class MenuTests
{
	[Fact]
	public void PlayHidesTheMenuBuildsTheLoadoutAndLetsTimeRun()
	{
		Play.Start();
		Assert.True(HUDManager.Instance.PanelMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);

		PlayerEntity_Scripts player = Play.Run();

		Assert.False(HUDManager.Instance.PanelMenu.activeSelf);
		Assert.Equal(WeaponType.PISTOL, player.CurrentWeapon.CurrentWeaponType);
		Assert.Equal("/12", HUDManager.Instance.TxtBulletMax[0].text);
		Assert.True(Time.timeScale > 0);
		Assert.True(player.transform.position.x > -40f);
		Assert.Empty(Play.Errors);
	}
}

/// <summary>The exit dialog: the back key on the title screen opens it; Cancel hides it, Quit ends the game.</summary>
public class ExitDialogTests
{
	[Fact]
	public void BackKeyOnTheTitleOpensItCancelHidesItAndQuitEndsTheGame()
	{
		Play.Start();
		ExitDialog dialog = UIManager.Instance.exitDialog;
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Frame();

		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal(new[] { "QUIT GAME", "Do you want to quit the game?", "CANCEL", "OK" },
		             new[] { dialog.lbExitTitle.text, dialog.lbDoYouExit.text, dialog.lbCancel.text, dialog.lbQuit.text });
		Program.Press("ExitDialog/BtnCancel");
		Assert.False(dialog.gameObject.activeSelf);
		Assert.False(EngineHost.QuitRequested);

		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Frame();
		Program.Press("ExitDialog/BtnQuit");
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(Play.Errors);
	}
}
