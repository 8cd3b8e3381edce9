using UnityEngine;

/// <summary>
/// The loadout screen, on HUDManager.PanelWeaponSelect: a WeaponInfo card per shop weapon, from
/// which the player buys, upgrades and chooses the weapons carried in the HUD slots.
/// </summary>
public class SelectWeaponManager : BaseWindow
{
	/// <summary>
	/// One card per shop weapon in WeaponType order, each exactly three levels below this object.
	/// Each card holds the children "BtnPurchase", "BtnUpgrade" (UIButton) and "WeaponLock".
	/// </summary>
	public WeaponInfo[] listWeaponInfo;
	public GameObject PanelWeaponUpgrade;
	public GameObject PanelWeaponPurchase;

	public override void EnableNow()
	{
		InitData();
	}

	/// <summary>
	/// Fills every card with its weapon's level and slot.
	/// </summary>
	public void InitData()
	{
		for(int i = 0; i < listWeaponInfo.Length; i++)
		{
			WeaponType weaponType = (WeaponType)i;
			Transform card = listWeaponInfo[i].transform;
			listWeaponInfo[i].InitData(weaponType, SaveManager.MyProfile.GetLevel(weaponType), GetNumberSort(weaponType),
			                           PanelWeaponUpgrade, PanelWeaponPurchase,
			                           Utilizer.FindChildByName(card, "BtnPurchase").GetComponent<UIButton>(),
			                           Utilizer.FindChildByName(card, "BtnUpgrade").GetComponent<UIButton>(),
			                           Utilizer.FindChildByName(card, "WeaponLock").gameObject);
		}
	}

	/// <summary>
	/// Slot number, from 1, of a carried weapon; 0 when it is not carried.
	/// </summary>
	private int GetNumberSort(WeaponType weaponType)
	{
		return System.Array.IndexOf(SaveManager.MyProfile.ListActiveWeapon, (int)weaponType) + 1;
	}

	/// <summary>
	/// Puts an owned weapon that is not carried yet into the first empty slot and saves it.
	/// </summary>
	public void WeaponSelect(WeaponType weaponType)
	{
		int[] listActiveWeapon = SaveManager.MyProfile.ListActiveWeapon;
		int slot = System.Array.IndexOf(listActiveWeapon, -1);
		if(SaveManager.MyProfile.ListUnlockWeapon[(int)weaponType] < 0
		   || System.Array.IndexOf(listActiveWeapon, (int)weaponType) >= 0
		   || slot < 0)
		{
			return;
		}
		listActiveWeapon[slot] = (int)weaponType;
		SaveManager.MyProfile.ListActiveWeapon = listActiveWeapon;
		InitData();
	}

	/// <summary>
	/// Closes the screen and starts the run with the chosen weapons.
	/// </summary>
	public void StartGame()
	{
		HideWindow();
		MenuScreen.instance.StartGame();
	}
}
