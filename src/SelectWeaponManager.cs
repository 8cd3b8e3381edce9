using UnityEngine;
using System.Collections.Generic;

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
	/// <summary>
	/// True while InitData fills the cards: a card's own call of WeaponSelect from its InitData then changes nothing.
	/// </summary>
	private bool mFilling;
	/// <summary>
	/// Set when the loadout changed: the cards are filled again at the end of the frame, after the InitData of the
	/// card that asked has stored its own slot number.
	/// </summary>
	private bool mChanged;

	public override void EnableNow()
	{
		InitData();
	}

	/// <summary>
	/// Fills every card with its weapon's level and slot.
	/// </summary>
	public void InitData()
	{
		mFilling = true;
		for(int i = 0; i < listWeaponInfo.Length; i++)
		{
			WeaponType weaponType = (WeaponType)i;
			Transform card = listWeaponInfo[i].transform;
			// A card shows its slot mark only while its weapon is carried.
			Utilizer.FindChildByName(card, "WeaponSelected").gameObject.SetActive(false);
			listWeaponInfo[i].InitData(weaponType, SaveManager.MyProfile.GetLevel(weaponType), GetNumberSort(weaponType),
			                           PanelWeaponUpgrade, PanelWeaponPurchase,
			                           Utilizer.FindChildByName(card, "BtnPurchase").GetComponent<UIButton>(),
			                           Utilizer.FindChildByName(card, "BtnUpgrade").GetComponent<UIButton>(),
			                           Utilizer.FindChildByName(card, "WeaponLock").gameObject);
		}
		mFilling = false;
	}

	void LateUpdate()
	{
		if(mChanged)
		{
			mChanged = false;
			InitData();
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
	/// A card's BtnSelect: a carried weapon leaves the loadout, the weapons after it moving up one slot, unless it
	/// is the last one carried; an owned weapon not carried goes into the first empty slot. Saves the loadout.
	/// </summary>
	public void WeaponSelect(WeaponType weaponType)
	{
		if(mFilling)
		{
			return;
		}
		List<int> listActiveWeapon = new List<int>(SaveManager.MyProfile.ListActiveWeapon);
		int slot = listActiveWeapon.IndexOf((int)weaponType);
		int emptySlot = listActiveWeapon.IndexOf(-1);
		if(slot >= 0 && listActiveWeapon.FindAll(weapon => weapon >= 0).Count > 1)
		{
			listActiveWeapon.RemoveAt(slot);
			listActiveWeapon.Add(-1);
		}
		else if(slot < 0 && SaveManager.MyProfile.ListUnlockWeapon[(int)weaponType] >= 0 && emptySlot >= 0)
		{
			listActiveWeapon[emptySlot] = (int)weaponType;
		}
		else
		{
			return;
		}
		SaveManager.MyProfile.ListActiveWeapon = listActiveWeapon.ToArray();
		mChanged = true;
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
