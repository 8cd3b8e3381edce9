using UnityEngine;
using Xunit;

/// <summary>
/// Fighting: a tap fires the current weapon and its shot hits an enemy's body or head; the HUD slots switch and
/// reload weapons; each of the 13 shop weapons does damage; and the damage and stat rules under them
/// (BulletBase.GetHit/GetHeadShot, WeaponBase.Hit, WeaponBase.InitData).
/// </summary>
public class CombatTests
{
	/// <summary>A machine-gun soldier (95 HP, defence 10) brought in by CharacterManager.CreateEnemy, then set beside the player.</summary>
	internal static BaseEnemy Enemy(float dx)
	{
		CharacterManager.Instance.CreateEnemy("MachineEnemy");
		BaseEnemy enemy = CharacterManager.Instance.ListEnemies[CharacterManager.Instance.ListEnemies.size - 1];
		enemy.transform.position = Play.Player.transform.position + new Vector3(dx, 0, 0);
		return enemy;
	}

	internal static Vector2 OnScreen(Vector3 world)
	{
		return GameManager.Instance.gameCamera.WorldToScreenPoint(world);
	}

	static void Carry(params int[] slots)
	{
		Play.Start();
		SaveManager.MyProfile.ListActiveWeapon = slots;
	}

	[Fact]
	public void ATapFiresAtTheEnemyABodyHitTakesHalfAttackLessAQuarterDefenceAndAHeadHitTwiceThat()
	{
		Play.Start();
		Play.Run();
		BaseEnemy enemy = Enemy(12);

		Program.Tap(OnScreen(enemy.transform.position));
		Play.Frames(3);

		// Pistol attack 100 against defence 10: 100 / 2 - 10 / 4 = 47.5.
		Assert.Equal("11", HUDManager.Instance.TxtBulletCurrent[0].text);
		Assert.Equal(95 - 47.5f, enemy.CurrentHp);
		Assert.False(enemy.IsHeadShot);

		Play.Frames(30);
		Program.Tap(OnScreen(enemy.transform.position + new Vector3(0, 1.7f, 0)));
		Play.Frames(3);

		Assert.Equal("10", HUDManager.Instance.TxtBulletCurrent[0].text);
		Assert.True(enemy.IsHeadShot);
		Assert.Equal(47.5f - 2 * 47.5f, enemy.CurrentHp);
		Assert.Equal(ActionType.DIED, enemy.CurrentActionType);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void ASlotButtonSwitchesWeaponAndTheCurrentSlotReloadsOnlyWhenNotFull()
	{
		Carry((int)WeaponType.PISTOL, (int)WeaponType.MACHINEGUN, (int)WeaponType.ROCKET);
		PlayerEntity_Scripts player = Play.Run();
		HUDManager hud = HUDManager.Instance;

		Program.Press("HUD/Slot1");
		Play.Frames(10);
		WeaponBase gun = player.CurrentWeapon;
		Assert.Equal(WeaponType.MACHINEGUN, gun.CurrentWeaponType);
		Assert.Equal(1, hud.mCurrentWeapon);

		Program.Press("HUD/Slot1");
		Assert.False(gun.IsReloading);

		Program.Tap(new Vector2(1000, 400));
		Play.Frames(30);
		Assert.Equal("26", hud.TxtBulletCurrent[1].text);

		Program.Press("HUD/Slot1");
		Assert.True(gun.IsReloading);
		Assert.Equal("0", hud.TxtBulletCurrent[1].text);
		// The machine gun reloads in 2 s (of game time, which runs at 1.1).
		Play.Frames(115);
		Assert.False(gun.IsReloading);
		Assert.Equal(30, gun.BulletCurrent);
		Assert.Equal("30", hud.TxtBulletCurrent[1].text);
		Assert.Equal(0, hud.Gun[1].fillAmount);

		// A tap while the switch back to the rocket is under way fires nothing and spends nothing.
		Program.Press("HUD/Slot2");
		Play.Frames(10);
		Program.Tap(new Vector2(1000, 400));
		Program.Press("HUD/Slot0");
		Play.Frames(150);
		Program.Press("HUD/Slot2");
		Program.Tap(new Vector2(1000, 400));
		Assert.Equal("1", hud.TxtBulletCurrent[2].text);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void AParachutistShotInTheAirDiesOfTheFallButOneShotStandingTakesOnlyTheShot()
	{
		Play.Start();
		Play.Run();
		CharacterManager.Instance.CreateEnemy("ParachuteEnemy");
		BaseEnemy standing = CharacterManager.Instance.ListEnemies[0];
		for (int frame = 0; frame < 600 && !standing.ForceFollowPlayer; frame++) Play.Frames(1);
		MapTests.ShootAt(standing.transform.position, () => standing.CurrentHp < 95);
		// A second later a barrel rolls against him: a pistol shot, no fall.
		Play.Frames(60);
		Play.Spawn("Map/Oil", standing.transform.position);
		Play.Frames(5);
		Assert.Equal(95 - 47.5f, standing.CurrentHp);

		CharacterManager.Instance.CreateEnemy("ParachuteEnemy");
		BaseEnemy falling = CharacterManager.Instance.ListEnemies[1];
		Play.Frames(200);
		Program.Tap(OnScreen(falling.transform.position));
		for (int frame = 0; frame < 300 && !falling.ForceFollowPlayer; frame++) Play.Frames(1);
		Assert.Equal(ActionType.DIED, falling.CurrentActionType);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void EachShopWeaponDamagesAnEnemyInFront()
	{
		for (int type = 0; type < 13; type++)
		{
			Carry(type, -1, -1);
			Play.Run();
			WeaponType weapon = (WeaponType)type;
			bool melee = weapon == WeaponType.CHAINSAW || weapon == WeaponType.KNIFE || weapon == WeaponType.KATANA;
			BaseEnemy enemy = Enemy(melee ? 4 : 12);

			if (weapon == WeaponType.FLAMETHROWER) Program.Hold(OnScreen(enemy.transform.position), 30);
			else Program.Tap(OnScreen(enemy.transform.position));
			// The helicopter the radio calls crosses the screen in a few seconds.
			for (int frame = 0; frame < 400 && enemy.CurrentHp == 95; frame++) Play.Frames(1);

			Assert.True(enemy.CurrentHp < 95, weapon + " did no damage");
			Assert.Empty(Play.Errors);
		}
	}

	[Fact]
	public void ABlowTakesAFifthOfHalfTheAttackAndADefenceOverTwiceTheAttackTakesNoHitNorHeals()
	{
		Play.Start();
		PlayerEntity_Scripts player = Play.Run();
		BaseEnemy soldier = Enemy(12);
		// A blow (WeaponBase.Hit, the robot hammer's base) with the soldier's machine gun, attack 70: 70 / 2 / 5.
		soldier.CurrentWeapon.Hit(player);
		Assert.Equal(100 - 7, player.CurrentHp);

		// Defence above twice the pistol's attack would make a negative hit: it deals nothing, and heals nothing.
		soldier.Defence = 400;
		soldier.CurrentHp = 50;
		Program.Tap(OnScreen(soldier.transform.position));
		Play.Frames(3);
		Assert.Equal(50, soldier.CurrentHp);
		Assert.Equal("11", HUDManager.Instance.TxtBulletCurrent[0].text);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void AWeaponsStatsFollowTheSavedLevelForThePlayerOnly()
	{
		Play.Start();
		SaveManager.MyProfile.SetLevel(5, WeaponType.PISTOL);
		SaveManager.MyProfile.SetLevel(5, WeaponType.MACHINEGUN);
		WeaponBase pistol = Play.Run().CurrentWeapon;

		// Base 100 at level 5: 100 + 4 * 100 / 20 = 120; interval 16 / 40 s less 4 twentieths: 0.32, rounded to
		// 0.3; magazine 12 + 4 * 12 / 20 = 14; reload 1.5 s less 4 sixty-fifths, rounded: 1.4.
		Assert.Equal(120, pistol.Attack);
		Assert.Equal(0.3f, pistol.TimeToNextAttack);
		Assert.Equal(14, pistol.BulletMax);
		Assert.Equal(1.4f, pistol.ReloadTime);
		Assert.Equal("lv.5", HUDManager.Instance.TxtLevel[0].text);
		Assert.Equal("/14", HUDManager.Instance.TxtBulletMax[0].text);
		// An enemy's weapon stays at level 1 whatever the player saved for that weapon.
		Assert.Equal(70, Enemy(30).CurrentWeapon.Attack);
	}
}
