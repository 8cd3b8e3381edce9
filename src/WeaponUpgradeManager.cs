/*
 * Drives the upgrade and purchase window for one weapon: InitData fills current and next-level
 * previews, the cost and the player's money, and UpgradeNow or UnlockNow then spend that snapshot
 * and write to the saved profile. A successful upgrade re-runs InitData to refresh the window,
 * while an unlock hides it. Failures open PanelDialogInfo with a localized reason, and every
 * attempt is logged to analytics.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// Class WeaponUpgradeManager
/// </summary>
public class WeaponUpgradeManager : BaseWindow
{
	string strNameWeapon = string.Empty;

	public UILabel lbUpgradeTitle;
	public UILabel lbPurchaseTitle ;
	public UILabel lbDoYou;
	public UILabel lbBack;
	public UILabel lbAccept;
	public UILabel lbCancel;
	public UILabel lbOK;

	/// <summary>
	/// Save money of player
	/// </summary>
	int 	mPlayerMoney;
	/// <summary>
	///  Save money of weapon
	/// </summary>
	int 	mWeaponMoney;
	/// <summary>
	/// Save type of weapon
	/// </summary>
	WeaponType 		mWeaponType;

	/// <summary>
	/// Save weaponInfo
	/// </summary>
	WeaponInfo 		mWeaponInfo;

	/// <summary>
	/// The info of weapon which will be upgraded
	/// </summary>
	WeaponInfo 		WeaponCurrent;

	/// <summary>
	/// Preview of the next level, found under the child "WeaponUp"; when present, the displayed
	/// cost is the upgrade cost rather than the unlock cost.
	/// </summary>
	WeaponInfo 		WeaponUpgrade;

	/// <summary>
	/// DialogInfo will active if unable upgrade weapon
	/// </summary>
	public GameObject PanelDialogInfo;

	/// <summary>
	/// Init data
	/// </summary>
	/// <param name="weaponInfo">Weapon info.</param>
	public void InitData (WeaponInfo weaponInfo)
	{
		// Kept so UpgradeNow and UnlockNow can reinitialize the caller's weapon entry after a
		// purchase.
		mWeaponInfo = weaponInfo;
		
		if(Utilizer.FindChildByName(transform,"WeaponCurrent"))
		{
			WeaponCurrent = Utilizer.FindChildByName(transform,"WeaponCurrent").GetComponent<WeaponInfo>();

			WeaponCurrent.InitData(weaponInfo.WeaponType,
			                       weaponInfo.Level,weaponInfo.NumberSort,null,null,null,null,null);
		}
		
		if(Utilizer.FindChildByName(transform,"WeaponUp"))
		{
			WeaponUpgrade = Utilizer.FindChildByName(transform,"WeaponUp").GetComponent<WeaponInfo>();
			// At the maximum level the preview repeats the current level, so the cost shown is for
			// that level.
			if(WeaponDataTemp.LevelMax > weaponInfo.Level)
			{
				WeaponUpgrade.InitData(weaponInfo.WeaponType,
				                       weaponInfo.Level + 1,
				                       weaponInfo.NumberSort,null,null,null,null,null);
			}
			else 
			{
				WeaponUpgrade.InitData(weaponInfo.WeaponType,
				                       weaponInfo.Level ,
				                       weaponInfo.NumberSort,null,null,null,null,null);
			}
		}
		
		// Requires a child named "WeaponCurrent"; its weapon type is what upgrades and unlocks act
		// on.
		mWeaponType = WeaponCurrent.WeaponType;
		
		if(WeaponUpgrade != null)
		{
			// A window with a "WeaponUp" child prices an upgrade; one without it prices an unlock.
			mWeaponMoney = WeaponDataTemp.GetMoneyToUpgradeWeaponByLevel(WeaponUpgrade.Level,WeaponUpgrade.WeaponType);
		}
		else 
		{
			mWeaponMoney = WeaponDataTemp.GetMoneyToUnlockWeapon(WeaponCurrent.WeaponType);
		}
		
		ChangeLbl("LblMoneyUpgrade",mWeaponMoney.ToString());
		
		// Snapshot of the player's money; UpgradeNow and UnlockNow compare and deduct against this
		// value, so InitData must run before either.
		mPlayerMoney = SaveManager.MyProfile.Money;
		
		ChangeLbl("LblMoney",mPlayerMoney.ToString());

		SetLocalText ();
	}


	private void SetLocalText()
	{
		strNameWeapon = string.Empty;
		// The name is only passed as the analytics label; unlisted types fall back to "PISTOL".
		switch (mWeaponInfo.WeaponType) {
		case WeaponType.PISTOL :
			strNameWeapon = "PISTOL";
			break;
		case WeaponType.MACHINEGUN :
			strNameWeapon = "MACHINEGUN";
			break;
		case WeaponType.SHOTGUN :
			strNameWeapon = "SHOTGUN";
			break;
		case WeaponType.BOW :
			strNameWeapon = "BOW";
			break;
		case WeaponType.GRENADE :
			strNameWeapon = "GRENADE";
			break;
		case WeaponType.SNIPER :
			strNameWeapon = "SNIPER";
			break;
		case WeaponType.ROCKET :
			strNameWeapon = "ROCKET";
			break;
		case WeaponType.CHAINSAW :
			strNameWeapon = "CHAINSAW";
			break;
		case WeaponType.KNIFE :
			strNameWeapon = "KNIFE";
			break;
		case WeaponType.SHURIKEN :
			strNameWeapon = "SHURIKEN";
			break;
		case WeaponType.KATANA :
			strNameWeapon = "KATANA";
			break;
		case WeaponType.FLAMETHROWER :
			strNameWeapon = "FRAMETHROWER";
			break;
		case WeaponType.SUPPORTBOMBING :
			strNameWeapon = "SUPPORTBOMBING";
			break;
		default :
			strNameWeapon = "PISTOL";
			break;
		}

		// Each label is optional, since the same script serves both the upgrade and the purchase
		// layouts.
		if(lbUpgradeTitle != null)
			lbUpgradeTitle.text = LocalizationManager.Instance.TextInGame.upgrade_uc_1line;
		if( lbPurchaseTitle != null)
			lbPurchaseTitle.text = LocalizationManager.Instance.TextInGame.purchase_uc;
		if(lbDoYou != null)
			lbDoYou.text = LocalizationManager.Instance.TextInGame.do_you_buy;
		if(lbBack != null)
			lbBack.text = LocalizationManager.Instance.TextInGame.back_uc;
		if(lbAccept != null)
			lbAccept.text = LocalizationManager.Instance.TextInGame.accept_uc;
		if(lbCancel != null)
			lbCancel.text = LocalizationManager.Instance.TextInGame.cancel_uc;
		if(lbOK != null)
			lbOK.text = LocalizationManager.Instance.TextInGame.ok;
	}

	/// <summary>
	/// Changes the lbl.
	/// </summary>
	/// <param name="lblName">Lbl name.</param>
	/// <param name="text">Text.</param>
	void ChangeLbl(string lblName,string text)
	{
		// Money labels get thousands separators independent of the device locale: "1234567"
		// becomes "1,234,567"; int.Parse throws on any non-integer text.
		if(lblName.Equals("LblMoney") || lblName.Equals("LblMoneyUpgrade"))
		{// number to string
			int number = int.Parse(text);
			text = number.ToString("N0",CultureInfo.InvariantCulture);
		}
		
		// A missing label is skipped without error.
		Transform tLbl = Utilizer.FindChildByName(transform,lblName);
		if(tLbl != null)
		{
			UILabel lbl = tLbl.GetComponent <UILabel> ();
			lbl.text = text;
		}
	}

	/// <summary>
	/// Upgrade weapon
	/// </summary>
	public void UpgradeNow()
	{
		// Money equal to the cost is enough: cost 500 with 500 in hand proceeds.
		if(mWeaponMoney > mPlayerMoney)
		{// Unable upgrade
			PanelDialogInfo.SetActive(true);	

			AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);

			PanelDialogInfo.GetComponent <DialogInfoManager> ().
			ActionName.text = LocalizationManager.Instance.TextInGame.not_enough_money;
		}
		else if(SaveManager.MyProfile.SetLevel
		        (SaveManager.MyProfile.GetLevel(mWeaponType) + 1,mWeaponType))
		{// Upgrade
			
			SaveManager.MyProfile.Money = mPlayerMoney - mWeaponMoney;
			
			AudioManager.Instance.PlayEffectSound(SoundEffectType.UPGRADE);

			mWeaponInfo.InitData(mWeaponInfo.WeaponType,
			                     SaveManager.MyProfile.GetLevel(mWeaponType),
			                     mWeaponInfo.NumberSort,null,null,null,null,null);
			
			// Re-running InitData refreshes both previews, the next cost and the money snapshot.
			InitData(mWeaponInfo);
		}
		else 
		{
			PanelDialogInfo.SetActive(true);	

			AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);

			PanelDialogInfo.GetComponent <DialogInfoManager> ().
			ActionName.text = LocalizationManager.Instance.TextInGame.already_max_level;
		}
		// Logged in all three outcomes, with the price shown at the time.
		GoogleAnalyticsV3.instance.LogEvent("Upgrade Dialog" , "Upgrade" , strNameWeapon , mWeaponMoney);
	}

	/// <summary>
	/// Unlocks the now.
	/// </summary>
	public void UnlockNow()
	{
		if(mWeaponMoney > mPlayerMoney)
		{
			PanelDialogInfo.SetActive(true);
			AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);

			PanelDialogInfo.GetComponent <DialogInfoManager> ().
			ActionName.text = LocalizationManager.Instance.TextInGame.not_enough_money;
		}
		else 
		{
			AudioManager.Instance.PlayEffectSound(SoundEffectType.UNLOCK);
			
			SaveManager.MyProfile.Money = mPlayerMoney - mWeaponMoney;
			
			// The list is indexed by the weapon type's integer value, and 1 marks the weapon
			// unlocked; it is assigned back so the profile setter receives the change.
			int[] unlockList = SaveManager.MyProfile.ListUnlockWeapon;
			
			unlockList[(int)mWeaponType] = 1;
			
			SaveManager.MyProfile.ListUnlockWeapon = unlockList;
			
			mWeaponInfo.InitData(mWeaponInfo.WeaponType,
			                     SaveManager.MyProfile.GetLevel(mWeaponType),
			                     mWeaponInfo.NumberSort,null,null,null,null,null);
			
			// Closes the window only on a successful purchase; a failure leaves it open behind the
			// info dialog.
			HideWindow();
		}
		// Logged whether or not the purchase succeeded.
		GoogleAnalyticsV3.instance.LogEvent("Purchase Dialog" , "Purchase" , strNameWeapon , mWeaponMoney);
	}
}
