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
