using UnityEngine;
using Xunit;

/// <summary>
/// What happens to the player himself: the parachuted pickups CheckPointManager drops and he takes, enemy hits on
/// his HP and his shield, the dying alert, and his death with the result panel.
/// </summary>
public class PlayerTests
{
	static PlayerEntity_Scripts Player { get { return Play.Player; } }
	static HUDManager Hud { get { return HUDManager.Instance; } }
	static GameObject Alert { get { return DyingAlert.Instance.tweenObject; } }

	/// <summary>A pickup dropped as MapManager.CreateItem drops one, at a chosen spot.</summary>
	static GameObject Pickup(string name, Vector3 position)
	{
		GameObject go = Play.Spawn("Item/" + name, position);
		go.GetComponent<BaseItem>().Init(MapManager.Instance.transform);
		return go;
	}

	/// <summary>Runs frames until the condition holds (at most the given count).</summary>
	static void Until(System.Func<bool> condition, int frames)
	{
		for (int frame = 0; frame < frames && !condition(); frame++) Play.Frames(1);
	}

	/// <summary>Enemies walk in from the right and shoot at the player.</summary>
	static void Enemies(int count)
	{
		for (int i = 0; i < count; i++) CharacterManager.Instance.CreateEnemy("PistolEnemy");
	}

	[Fact]
	public void TheFifthCheckPointDropsAPickupThatLandsAndIsTakenOnContactAsAreTheRarerOnes()
	{
		Play.Start();
		Play.Run();
		// The first pickup, an HP pack, comes from above the view at the fifth check point (18 m).
		HpItem hp = MapTests.RunTo<HpItem>();
		Assert.Equal(18, GameManager.Instance.GetDistance());
		Assert.True(hp.transform.position.y > 40);
		Until(() => hp.Parachute == null, 300);
		Assert.Equal(1.5f, hp.transform.position.y, 1);
		Assert.True(hp.transform.Find("Parachute") == null);

		// It lies past the first fence: the player shoots that down and takes it; the seeded roll heals 25.
		FenceEntity_Scripts fence = Object.FindObjectOfType<FenceEntity_Scripts>();
		MapTests.ShootAt(fence.transform.position + new Vector3(0, 4, 0), () => fence.CurrentHp <= 0);
		Play.Frames(70);
		Player.GetShootAtContact(50, Player.transform.position);
		float before = 0;
		for (int leg = 0; leg < 30 && !Play.Sounds.Contains("item"); leg++)
		{
			before = Player.CurrentHp;
			MapTests.Leg();
		}
		Assert.Equal(before + 25, Player.CurrentHp);

		// The rarer pickups come far on (38 m and 58 m).
		Vector3 at = Player.transform.position;
		GameObject[] items = { Pickup("LevelUpItem", at + new Vector3(8, 40, 0)), Pickup("ShieldElectricItem", at + new Vector3(14, 40, 0)) };
		Play.Frames(90);
		Program.Joystick(1, 0, 60);
		Assert.Equal("lv.2", Hud.TxtLevel[0].text);
		Assert.Equal(2, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
		Assert.Equal(105, Player.CurrentWeapon.Attack);
		Assert.True(Player.mShieldElectric.gameObject.activeSelf);
		Assert.True(Player.mShieldElectric.isProtected);
		Assert.Equal(100f, Player.mShieldElectric.getElectricPower());

		Play.Frames(60);
		Assert.True(hp == null);
		Assert.All(items, item => Assert.True(item == null));
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void EnemyHitsLowerHpUntilThePlayerDiesThenTheResultPanelOpensAndTheDistanceIsSaved()
	{
		Play.Start();
		Play.Run();
		Program.Joystick(1, 0, 100);
		Enemies(3);

		Until(() => Player.CurrentHp < 100, 900);
		Assert.Equal(95f, Player.CurrentHp);
		Assert.Equal("95/", Hud.TxtHpPlayerCurrent.text);
		Assert.Equal(0.95f, Hud.HpPlayerBar.value, 3);

		Until(() => Player.CurrentHp <= 30, 900);
		Assert.True(Alert.activeSelf);
		float alpha = Alert.GetComponent<UISprite>().alpha;
		Play.Frames(5);
		Assert.NotEqual(alpha, Alert.GetComponent<UISprite>().alpha);

		Until(() => Player.CurrentHp <= 0, 900);
		Assert.Equal(ActionType.DIED, Player.CurrentActionType);
		Assert.True(Player.CurrentAnimator.IsPlaying("Die"));
		Assert.Equal("0/", Hud.TxtHpPlayerCurrent.text);
		Assert.Equal(0f, Hud.HpPlayerBar.value);
		Assert.False(Hud.PanelResult.activeSelf);

		Until(() => Hud.PanelResult.activeSelf, 120);
		Assert.False(Player.CurrentAnimator.IsPlaying("Die"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(3, GameManager.Instance.GetDistance());
		Assert.Equal(3, SaveManager.MyProfile.Score);
		// The alert stays lit at a steady half alpha.
		Play.Frames(5);
		Assert.Equal(0.5f, Alert.GetComponent<UISprite>().alpha);
		// Further hits do not kill him again: time stays stopped behind the result panel.
		Player.GetHit(10);
		Player.GetShootAtContact(10, Player.transform.position);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void WithTheShieldOnHitsDrainItsPowerNotHpAndAtZeroItSwitchesOff()
	{
		Play.Start();
		Play.Run();
		Player.ActiveShieldElectric();
		Enemies(3);
		ShieldElectric shield = Player.mShieldElectric;

		Until(() => shield.getElectricPower() < 100, 900);
		Assert.Equal(95f, shield.getElectricPower());
		Assert.Equal(100f, Player.CurrentHp);
		Assert.Equal("100/", Hud.TxtHpPlayerCurrent.text);

		// A hit larger than the power left empties it: no HP is lost, the shield shrinks away.
		Player.GetShootAtContact(200, Player.transform.position);
		Assert.Equal(0f, shield.getElectricPower());
		Assert.False(shield.isProtected);
		Assert.Equal(100f, Player.CurrentHp);
		Play.Frames(20);
		Assert.False(shield.gameObject.activeSelf);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void RecoveryNeverRaisesHpAboveMaxHpNorRevivesTheDead()
	{
		Play.Start();
		Play.Run();
		Player.GetShootAtContact(10, Player.transform.position);
		Player.RecoveryHp(25);
		Assert.Equal(100f, Player.CurrentHp);
		Assert.Equal("100", Hud.TxtHpPlayerMax.text);
		Play.Frames(10);
		Assert.Equal("100/", Hud.TxtHpPlayerCurrent.text);

		Player.GetShootAtContact(130, Player.transform.position);
		Player.RecoveryHp(100);
		Assert.Equal(-30f, Player.CurrentHp);
		Assert.Equal(ActionType.DIED, Player.CurrentActionType);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void TheDyingAlertPulsesSlowlyFrom30HpAndFastFrom15AndStopsAbove30()
	{
		Play.Start();
		Play.Run();
		TweenAlpha pulse = Alert.GetComponent<TweenAlpha>();
		// From 100: to 31, 30; healed to 50, down to 16; healed to 36, down to 15.
		float[] hits = { 69, 1, 0, 34, 0, 21 };
		bool[] lit = { false, true, false, true, false, true };
		float[] duration = { 0, 0.8f, 0, 0.8f, 0, 0.3f };
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i] > 0) Player.GetShootAtContact(hits[i], Player.transform.position);
			else Player.RecoveryHp(20);
			Assert.Equal(lit[i], Alert.activeSelf);
			if (lit[i]) Assert.Equal(duration[i], pulse.duration);
		}
		Assert.Equal(15f, Player.CurrentHp);
		Assert.Empty(Play.Errors);
	}
}
