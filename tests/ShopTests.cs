/*
 * Tests that drive the weapon shop by pressing its buttons on a freshly started game. Each test
 * first sets the profile's money, levels, owned weapons or carried slots, then checks the panel
 * labels, the profile fields, the sounds played and the info dialog. The helper properties find
 * the upgrade panel, the purchase panel and the dialog through UIManager on every access, so they
 * always read the current scene. The second class calls SelectWeaponManager.WeaponSelect directly
 * and checks the slot array it rewrites.
 */
using UnityEngine;
using Xunit;

/// <summary>The weapon shop: upgrading and buying a weapon with the profile's money, and the refusals.</summary>
public class ShopTests
{
	/// <summary>
	/// A property getter runs again on each read, so it returns the manager from whatever scene
	/// Play.Start has just loaded rather than from an earlier one.
	/// </summary>
	static WeaponUpgradeManager Upgrade { get { return UIManager.Instance.selectWeaponManager.PanelWeaponUpgrade.GetComponent<WeaponUpgradeManager>(); } }
	static WeaponUpgradeManager Purchase { get { return UIManager.Instance.selectWeaponManager.PanelWeaponPurchase.GetComponent<WeaponUpgradeManager>(); } }
	/// <summary>
	/// The purchase tests also read the dialog through the upgrade manager, so both panels share
	/// this one dialog object.
	/// </summary>
	static GameObject Message { get { return Upgrade.PanelDialogInfo; } }

	/// <summary>
	/// Labels are compared as the text shown on screen, so numbers include thousands separators,
	/// for example "1,000".
	/// </summary>
	static string Text(Component root, string name)
	{
		return Utilizer.FindChildByName(root.transform, name).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// The list is indexed by the enum's integer value, so its order has to follow WeaponType.
	/// </summary>
	static WeaponInfo Card(WeaponType weapon) { return UIManager.Instance.selectWeaponManager.listWeaponInfo[(int)weapon]; }

	[Fact]
	public void UpgradeTakesThePriceRaisesTheLevelAndShowsTheNextPrice()
	{
		Play.Start();
		// With 1000, the level-2 price of 200 is affordable.
		SaveManager.MyProfile.Money = 1000;
		Program.Press("Menu/BtnShop");
		Program.Press("Card_PISTOL/BtnUpgrade");
		// Level 2 of the pistol costs 2 * 100.
		Assert.Equal("200", Text(Upgrade, "LblMoneyUpgrade"));
		Assert.Equal("1,000", Text(Upgrade, "LblMoney"));

		Program.Press("PanelWeaponUpgrade/BtnAccept");

		// After the upgrade the pistol is at level 2 and 1000 - 200 leaves 800.
		Assert.Equal(2, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
		Assert.Equal(800, SaveManager.MyProfile.Money);
		Assert.Equal("lv.2", Text(Card(WeaponType.PISTOL), "LblLevel"));
		// The panel stays open and refreshes itself: the next price is 3 * 100 = 300.
		Assert.Equal("300", Text(Upgrade, "LblMoneyUpgrade"));
		Assert.Equal("800", Text(Upgrade, "LblMoney"));
		// The "WeaponUp" child shows the level that the next upgrade would reach.
		Assert.Equal("lv.3", Text(Utilizer.FindChildByName(Upgrade.transform, "WeaponUp"), "LblLevel"));
		Assert.Contains("upgrade", Play.Sounds);
		Assert.False(Message.activeSelf);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void UpgradeAndPurchaseAreRefusedWithoutEnoughMoneyAndUpgradeAtLevelMax()
	{
		Play.Start();
		// SetLevel returns whether the level was accepted, and the test asserts that it was.
		Assert.True(SaveManager.MyProfile.SetLevel(WeaponDataTemp.LevelMax, WeaponType.PISTOL));
		SaveManager.MyProfile.Money = 100;
		Program.Press("Menu/BtnShop");
		Program.Press("Card_SHOTGUN/BtnPurchase");
		Program.Press("PanelWeaponPurchase/BtnAccept");
		Assert.Equal("Not enough money!", Message.GetComponent<DialogInfoManager>().ActionName.text);
		// A value of -1 in ListUnlockWeapon means the refused shotgun purchase left it locked.
		Assert.Equal(-1, SaveManager.MyProfile.ListUnlockWeapon[(int)WeaponType.SHOTGUN]);
		Program.Press("PanelDialogInfo/BtnClose");
		Program.Press("PanelWeaponPurchase/BtnBack");

		// At level 20 the dialog offers level 20 again, for 20 * 100.
		Program.Press("Card_PISTOL/BtnUpgrade");
		Assert.Equal("2,000", Text(Upgrade, "LblMoneyUpgrade"));
		Program.Press("PanelWeaponUpgrade/BtnAccept");
		Assert.True(Message.activeSelf);
		Assert.Equal("Not enough money!", Message.GetComponent<DialogInfoManager>().ActionName.text);
		Program.Press("PanelDialogInfo/BtnClose");
		Assert.False(Message.activeSelf);

		// With 5000 the money check passes, so the refusal that follows can only come from the
		// level cap, and the money stays unchanged.
		SaveManager.MyProfile.Money = 5000;
		Program.Press("PanelWeaponUpgrade/BtnBack");
		Program.Press("Card_PISTOL/BtnUpgrade");
		Program.Press("PanelWeaponUpgrade/BtnAccept");
		Assert.True(Message.activeSelf);
		Assert.Equal("This weapon is already at the highest level!", Message.GetComponent<DialogInfoManager>().ActionName.text);
		Assert.Equal(WeaponDataTemp.LevelMax, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
		Assert.Equal(5000, SaveManager.MyProfile.Money);
		// There were three refusals: the shotgun purchase, the upgrade without money and the
		// upgrade at the cap. Each one played confirm_error.
		Assert.Equal(3, Play.Sounds.FindAll(s => s == "confirm_error").Count);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void PurchaseUnlocksTheWeaponIntoTheFirstEmptySlotAndTheNextRunCarriesIt()
	{
		Play.Start();
		SaveManager.MyProfile.Money = 2000;
		Program.Press("Menu/BtnShop");
		// Card prices use the same separator format, so 20,000 is the bombing support's price.
		Assert.Equal("1,500", Text(Card(WeaponType.MACHINEGUN), "LblPrice"));
		Assert.Equal("20,000", Text(Card(WeaponType.SUPPORTBOMBING), "LblPrice"));
		Program.Press("Card_MACHINEGUN/BtnPurchase");
		Assert.Equal("1,500", Text(Purchase, "LblMoneyUpgrade"));
		Assert.Equal("2,000", Text(Purchase, "LblMoney"));

		Program.Press("PanelWeaponPurchase/BtnAccept");

		Assert.False(Purchase.gameObject.activeSelf);
		// 2000 - 1500 leaves 500.
		Assert.Equal(500, SaveManager.MyProfile.Money);
		// The machine gun fills the first empty slot, index 1, after the pistol that the default
		// profile carries.
		Assert.Equal(new[] { (int)WeaponType.PISTOL, (int)WeaponType.MACHINEGUN, -1 }, SaveManager.MyProfile.ListActiveWeapon);
		Assert.False(Utilizer.FindChildByName(Card(WeaponType.MACHINEGUN).transform, "BtnPurchase").gameObject.activeSelf);
		Assert.True(Utilizer.FindChildByName(Card(WeaponType.MACHINEGUN).transform, "BtnUpgrade").gameObject.activeSelf);
		// This label shows the slot as a 1-based number, so slot index 1 is shown as "2".
		Assert.Equal("2", Text(Card(WeaponType.MACHINEGUN), "LblWeaponNumberSelect"));
		Assert.Contains("unlock", Play.Sounds);
		// The pistol's upgrade panel opens first, so the later check proves that the panel
		// rewrites the slot number for each card it opens.
		Program.Press("Card_PISTOL/BtnUpgrade");
		Program.Press("PanelWeaponUpgrade/BtnBack");
		Program.Press("Card_MACHINEGUN/BtnUpgrade");
		Assert.Equal("2", Text(Upgrade, "LblWeaponNumberSelect"));
		Program.Press("PanelWeaponUpgrade/BtnBack");

		Program.Press("WeaponSelect/BtnPlay");
		Play.Frames(30);

		// The run's weapon list follows the slot order, so slot index 1 becomes WeaponList[1], at
		// level 1 with a 30-round magazine.
		Assert.Equal(WeaponType.MACHINEGUN, ((WeaponBase)Play.Player.WeaponList[1]).CurrentWeaponType);
		Assert.Equal("lv.1", HUDManager.Instance.TxtLevel[1].text);
		Assert.Equal("/30", HUDManager.Instance.TxtBulletMax[1].text);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void SelectTakesACarriedWeaponOutSoABoughtOneIsCarriedIntoTheRun()
	{
		Play.Start();
		Profile profile = SaveManager.MyProfile;
		Play.Own(WeaponType.MACHINEGUN, WeaponType.SHOTGUN, WeaponType.SNIPER);
		profile.ListActiveWeapon = new[] { 0, 1, 2 };
		Program.Press("Menu/BtnShop");

		// Selecting a carried weapon takes it out of its slot. The assertions then show the
		// remaining weapons packed forward, so the sniper ends in the third slot and the machine
		// gun becomes the weapon in hand.
		Program.Press("Card_PISTOL/BtnSelect");
		Program.Press("Card_SNIPER/BtnSelect");

		Assert.Equal("3", Text(Card(WeaponType.SNIPER), "LblWeaponNumberSelect"));
		Assert.False(Utilizer.FindChildByName(Card(WeaponType.PISTOL).transform, "WeaponSelected").gameObject.activeSelf);
		Program.Press("WeaponSelect/BtnPlay");
		Play.Frames(30);
		Assert.Equal(WeaponType.MACHINEGUN, Play.Player.CurrentWeapon.CurrentWeaponType);
		Assert.Equal(WeaponType.SNIPER, ((WeaponBase)Play.Player.WeaponList[2]).CurrentWeaponType);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void TheShopInARunRebuildsTheWeaponsPastAnEmptySlotAndTimeRunsAgain()
	{
		Play.Start();
		Play.Run();
		Program.Press("HUD/BtnShop");
		// Opening the shop from the HUD stops time; pressing Play must start it again.
		Assert.Equal(0f, Time.timeScale);

		Program.Press("WeaponSelect/BtnPlay");
		Play.Frames(2);

		Assert.Equal(WeaponType.PISTOL, Play.Player.CurrentWeapon.CurrentWeaponType);
		Assert.True(Time.timeScale > 0);
		Assert.Empty(Play.Errors);
	}
}

/// <summary>The rule the shop's slots rest on: SelectWeaponManager.WeaponSelect.</summary>
public class ShopRuleTests
{
	[Fact]
	public void AnOwnedWeaponGoesIntoTheFirstEmptySlotACarriedOneLeavesAndTheLastOneStays()
	{
		Play.Start();
		Profile profile = SaveManager.MyProfile;
		Play.Own(WeaponType.SHOTGUN, WeaponType.BOW, WeaponType.KNIFE);
		profile.ListActiveWeapon = new[] { 0, 2, -1 };
		// Filling the cards as the shop opens changes no slot.
		Program.Press("Menu/BtnShop");
		Assert.Equal(new[] { 0, 2, -1 }, profile.ListActiveWeapon);
		SelectWeaponManager shop = UIManager.Instance.selectWeaponManager;

		shop.WeaponSelect(WeaponType.MACHINEGUN);
		shop.WeaponSelect(WeaponType.BOW);
		shop.WeaponSelect(WeaponType.KNIFE);
		// The machine gun is not among the weapons made owned above. Of these three selects, only
		// the empty last slot ends up filled.
		Assert.Equal(new[] { 0, 2, 3 }, profile.ListActiveWeapon);

		shop.WeaponSelect(WeaponType.PISTOL);
		shop.WeaponSelect(WeaponType.BOW);
		shop.WeaponSelect(WeaponType.SHOTGUN);
		// One entry is left, at the front, with empty slots after it.
		Assert.Equal(new[] { 2, -1, -1 }, profile.ListActiveWeapon);
		// The card labels are checked only after a frame has passed.
		Play.Frames(1);
		Assert.Equal("1", Utilizer.FindChildByName(shop.listWeaponInfo[(int)WeaponType.SHOTGUN].transform, "LblWeaponNumberSelect").GetComponent<UILabel>().text);
	}
}
