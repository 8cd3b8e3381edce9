/*
 * Weapon card for a selection or shop screen. InitData wires the buttons, shows or hides them from
 * the saved unlock list and loads the stats for the level. SetObject then fills the child labels
 * and hooks the buttons so they open the purchase or upgrade panel with this card. SetLocalText
 * grays labels the player cannot afford. Children are found by name, and ChangeLbl skips any label
 * that is not found.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Globalization;

public class WeaponInfo : WeaponStatus
{
	public UILabel lbUpgrade;
	public UILabel lbPurchase;
	
	private GameObject mPanelWeaponUpgrade;
	private GameObject mPanelWeaponPurchase;
	private GameObject WeaponLock;
	private Transform PricePurchase;

	private WeaponType mWeaponType;
	private UIButton BtnUpgrade;
	private UIButton BtnPurchase;
	private int mNumberSort;
	private int mLevel;
	
	public WeaponType WeaponType
	{
		get
		{
			return mWeaponType;
		}
		set
		{
			mWeaponType = value;
		}
	}
	
	public int NumberSort
	{
		get
		{
			return mNumberSort;
		}
		set
		{
			mNumberSort = value;
		}
	}
	
	public int Level
	{
		get
		{
			return mLevel;
		}
		set
		{
			mLevel = value;
		}
	}

	public void InitData(WeaponType weaponType,int level,int numberSort,GameObject PanelWeaponUpgrade,GameObject PanelWeaponPurchase,
	                     UIButton btnPurchase,UIButton btnUpgrade,GameObject weaponLock)
	{
		// Looked up once and kept across repeated InitData calls.
		if(PricePurchase == null) {
			PricePurchase = Utilizer.FindChildByName (transform, "PricePurchase");
		}

		// A null button keeps the purchase button and lock from an earlier call.
		if (btnPurchase != null) 
		{
			WeaponLock = weaponLock;
			BtnPurchase = btnPurchase;
		}

		if (BtnPurchase == null && PricePurchase!=null) {
			PricePurchase.gameObject.SetActive (false);
		}

		if(btnUpgrade!=null) 
		{
			BtnUpgrade = btnUpgrade;
			// A nonzero sort number marks a card as an equipped slot, and such cards hide the
			// upgrade button unless the weapon is owned (below).
			if(numberSort!=0) 
			{
				BtnUpgrade.gameObject.SetActive (false);
			}
		}
		
		int[] ListUnlockWeapon = SaveManager.MyProfile.ListUnlockWeapon;
		int[] ListActiveWeapon = SaveManager.MyProfile.ListActiveWeapon;

		// Entries above -1 mark owned weapons. If the purchase button is still showing, the card
		// switches to its owned look. Dropping the purchase panel here makes SetObject skip the
		// purchase wiring. If any equipped slot holds -1, the weapon is also equipped through
		// WeaponSelect.
		if (ListUnlockWeapon [(int)weaponType] > -1 && BtnPurchase != null && BtnPurchase.gameObject.activeSelf) 
		{
			WeaponLock.gameObject.SetActive (false);
			PanelWeaponPurchase = null;
			BtnPurchase.gameObject.SetActive (false);
			PricePurchase.gameObject.SetActive (false);
			BtnUpgrade.gameObject.SetActive (true);

			for (int i = 0; i < ListActiveWeapon.Length; i++) 
			{
				if (ListActiveWeapon [i] == -1) 
				{
					WeaponSelect ();
					break;
				}
			}
		} 
		else 
		{
			// Shows the upgrade button again for owned weapons, undoing the hide applied to sorted
			// cards.
			if(ListUnlockWeapon [(int)weaponType] > -1 && btnUpgrade != null)
			{
				BtnUpgrade.gameObject.SetActive (true);
			}
		}
		
		mWeaponType = weaponType;
		mLevel = level;
		mNumberSort = numberSort;
		
		// Reads the row at the given level by index: 0 attack, 2 magazine, 4 shot delay, 5 reload.
		// No level scaling is applied here.
		object[] data = WeaponDataTemp.GetWeaponDataByLevel(level,weaponType);
		
		Attack = (int)data[0];
		TimeToNextAttack = (float)data[4];
		BulletMax = (int)data[2];
		ReloadTime = (float)data[5];

		// Null panels keep any panel set by an earlier call.
		if (PanelWeaponUpgrade != null)
			mPanelWeaponUpgrade = PanelWeaponUpgrade;
		
		if (PanelWeaponPurchase != null)
			mPanelWeaponPurchase = PanelWeaponPurchase;
		
		SetObject();
		
		SetLocalText();
	}
	
	public void SetLocalText()
	{
		if(lbUpgrade != null)
		{
			lbUpgrade.text = LocalizationManager.Instance.TextInGame.upgrade_uc_2line;

			// Buttons turn gray when the player cannot afford the action, but they stay clickable.
			// The upgrade costs the price of the next level, as the upgrade dialog charges it.
			if(WeaponDataTemp.GetMoneyToUpgradeWeaponByLevel(Mathf.Min(mLevel + 1, WeaponDataTemp.LevelMax),mWeaponType) > SaveManager.MyProfile.Money)
			{
				lbUpgrade.color = Color.gray;
			}
			else
			{
				lbUpgrade.color = new Color32(204,198,125,255);
			}
		}
		
		if(lbPurchase != null)
		{
			lbPurchase.text = LocalizationManager.Instance.TextInGame.purchase_uc;
			
			if(WeaponDataTemp.GetMoneyToUnlockWeapon(mWeaponType) > SaveManager.MyProfile.Money)
			{
				lbPurchase.color = Color.gray;
			}
			else
			{
				lbPurchase.color = new Color32(204,198,125,255);
			}
		}
	}

	public void SetObject()
	{
		if(mNumberSort != 0)
		{
			UISprite spr = Utilizer.FindChildByName(transform,"WeaponSelected").GetComponent<UISprite>();
			spr.gameObject.SetActive(true);
			ChangeLbl("LblWeaponNumberSelect",mNumberSort.ToString());
		}
		
		UISprite sprWeapon = Utilizer.FindChildByName(transform,"WeaponImage").GetComponent<UISprite>();
		sprWeapon.spriteName = "wep_big_" + mWeaponType.ToString().ToLower();
		sprWeapon.MakePixelPerfect();

		string weaponName = string.Empty;

		switch(mWeaponType)
		{
		case WeaponType.PISTOL:
			weaponName = LocalizationManager.Instance.TextInGame.pistol;
			break;
		case WeaponType.MACHINEGUN:
			weaponName = LocalizationManager.Instance.TextInGame.machinegun;
			break;
		case WeaponType.SHOTGUN:
			weaponName = LocalizationManager.Instance.TextInGame.shotgun;
			break;
		case WeaponType.GRENADE:
			weaponName = LocalizationManager.Instance.TextInGame.grenade;
			break;
		case WeaponType.BOW:
			weaponName = LocalizationManager.Instance.TextInGame.bow;
			break;
		case WeaponType.ROCKET:
			weaponName = LocalizationManager.Instance.TextInGame.rocket;
			break;
		case WeaponType.KNIFE:
			weaponName = LocalizationManager.Instance.TextInGame.knife;
			break;
		case WeaponType.SNIPER:
			weaponName = LocalizationManager.Instance.TextInGame.sniper;
			break;
		case WeaponType.CHAINSAW:
			weaponName = LocalizationManager.Instance.TextInGame.chainsaw;
			break;
		case WeaponType.SHURIKEN:
			weaponName = LocalizationManager.Instance.TextInGame.shuriken;
			break;
		case WeaponType.KATANA:
			weaponName = LocalizationManager.Instance.TextInGame.katana;
			break;
		case WeaponType.FLAMETHROWER:
			weaponName = LocalizationManager.Instance.TextInGame.framethrower;
			break;
		case WeaponType.SUPPORTBOMBING:
			weaponName = LocalizationManager.Instance.TextInGame.supportbombing;
			break;
		}
		
		ChangeLbl("LblWeaponName",weaponName);
		
		// Cards with a LblLevelNumber child show the bare level. Other cards show "lv." plus the
		// level in LblLevel.
		if(Utilizer.FindChildByName(transform,"LblLevelNumber") == null)
		{
			ChangeLbl("LblLevel", "lv." + mLevel);
		}
		else
		{
			ChangeLbl("LblLevelNumber", mLevel.ToString());
		}

		ChangeLbl("LblBulletNumber", BulletMax + "/" + BulletMax);
		ChangeLbl("LblDamageNumber", Attack.ToString());

		// A reload time of zero is shown as a dash.
		if(ReloadTime == 0)
		{
			ChangeLbl("LblReloadTime", "-");
		}
		else
		{
			ChangeLbl("LblReloadTime", ReloadTime.ToString() + "s");
		}

		ChangeLbl("LblShotNumber", BulletMax.ToString());
		ChangeLbl("LblSpeedNumber", TimeToNextAttack.ToString());
		
		if(mPanelWeaponUpgrade != null)
		{
			EventDelegate ed = new EventDelegate(this,"UpgradeCurrentWeapon");
			// EventDelegate.Set replaces the click list, so repeated InitData calls do not stack
			// handlers.
			EventDelegate.Set(BtnUpgrade.onClick,ed);
		}
		
		if(mPanelWeaponPurchase != null)
		{
			ChangeLbl("LblPrice",WeaponDataTemp.GetMoneyToUnlockWeapon(mWeaponType).ToString());

			EventDelegate ed = new EventDelegate(this,"PurchaseCurrentWeapon");
			EventDelegate.Set(BtnPurchase.onClick,ed);
		}
	}

	void ChangeLbl(string lblName,string text)
	{
		// Adds invariant-culture thousands separators, so "12500" becomes "12,500". The text must
		// parse as an int.
		if(lblName.Equals("LblPrice"))
		{
			int value = int.Parse(text);
			text = value.ToString("N0",CultureInfo.InvariantCulture);
		}

		Transform lbl = Utilizer.FindChildByName(transform,lblName);

		if(lbl != null)
		{
			UILabel label = lbl.GetComponent<UILabel>();
			label.text = text;
		}
	}
	
	void PurchaseCurrentWeapon()
	{
		mPanelWeaponPurchase.SetActive(true);
		mPanelWeaponPurchase.GetComponent<WeaponUpgradeManager>().InitData(this);
	}
	
	void UpgradeCurrentWeapon()
	{
		mPanelWeaponUpgrade.SetActive(true);
		mPanelWeaponUpgrade.GetComponent<WeaponUpgradeManager>().InitData(this);
	}

	public void WeaponSelect()
	{
		// Goes up exactly three parents to reach the SelectWeaponManager.
		transform.parent.parent.parent.GetComponent<SelectWeaponManager>().WeaponSelect(this.WeaponType);
	}

}
