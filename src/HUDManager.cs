/*
 * Drives the in-game HUD: the HP bar, per-slot weapon icons with ammo counts, the kill, coin and
 * distance counters, the pause and result panels, and the time scale. GameManager calls Init once,
 * after the other managers, and DoUpdate every frame; gameplay code calls the setters when HP,
 * ammo or weapons change. Label text also serves as state: maximum ammo is read back by parsing
 * the "/N" in TxtBulletMax, and the kill counter is parsed from its own label. Gun, GunEmp,
 * TxtLevel, TxtBulletMax, TxtBulletCurrent and ReloadWarning are all indexed by slot, and
 * mCurrentWeapon picks the slot that ammo updates go to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class HUDManager : MonoBehaviour
{
    
    public GameObject PanelResult;
    public GameObject newScore;
    public UISlider HpPlayerBar;

    public UILabel TxtHpPlayerCurrent;
    public UILabel TxtHpPlayerMax;
    public UILabel[] TxtBulletMax;
    public UILabel[] TxtBulletCurrent;
    public UISprite[] Gun;
    /// <summary>
    /// Filled in Init from each slot's "Gun" child, so Init must run before ChangeListWeapon or
    /// ChangeWeapon.
    /// </summary>
    private UISprite[] GunEmp;
    public UISprite[] UISelectWeapon;
    public UILabel TxtKillNumber;
    public UILabel[] TxtLevel;
    public GameObject[] ReloadWarning;
    private UIPlayTweenStickMan[] ReloadWarningPlayTween;
	public UILabel TxtCoin;
	public UILabel TxtDistance;
    

    public GameObject mPanelPause;
    public int mCurrentWeapon;
    /// <summary>
    /// Last shown values, so a label is rewritten only when its value changes.
    /// </summary>
    private int mDistance;
    private int mCountEnemyKilled;
    private int mCoin;
    private int currentLevelupWeaponIndex;

    public Camera mCameraUI;
    /// <summary>
    /// Holds slot indices queued for BulletReset. Contains and Remove compare the boxed ints by
    /// value.
    /// </summary>
    public ArrayList mReloadList = new ArrayList();
    public UILabel lbPauseTitle, lbQuit, lbContinue;
    /// <summary>
    /// mIsChangeHP is set by SetHpPlayerBar and cleared by SetHpPlayerBarUp. The refill coroutine
    /// stops once it is set, so a direct HP change cancels a running refill.
    /// </summary>
    private bool mIsButton, mIsPause, mIsChangeHP;

    public GameObject PanelTutorial;
    public GameObject PanelWeaponSelect;
    public GameObject PanelMenu;

    public static HUDManager Instance { get; private set; }
    void Awake()
    {
        Instance = this;
        mIsButton = false;
    }

    /// <summary>
    /// Initialize non-run from StartGame, use only inside,  for initialization when loading game.
    /// </summary>
    public void Init(params object[] inputs)
    {
        HpPlayerBar.value = 1;
        // Current and max HP are split across two labels, shown together as "current/max".
        TxtHpPlayerCurrent.text = inputs[0].ToString() + "/";
        TxtHpPlayerMax.text = inputs[1].ToString();
        GunEmp = new UISprite[Gun.Length];
        for (int i = 0; i < Gun.Length; i++)
        {
            GunEmp[i] = Utilizer.FindChildByName(
                Gun[i].transform.parent.transform, "Gun").GetComponent<UISprite>();
        }


        SetLocalText();
    }

    public void DoUpdate()
    {
        int distance = GameManager.Instance.GetDistance();
        // Shown distance only rises: a lower value leaves the label at its maximum. For example,
        // 12345 shows as "12,345m".
        if (mDistance < distance)
        {
            mDistance = distance;
            TxtDistance.text = mDistance.ToString("N0", CultureInfo.InvariantCulture) + "m";
        }

        // Kills use the same rise-only rule.
        if (mCountEnemyKilled < GameManager.Instance.CountEnemyKilled)
        {
            mCountEnemyKilled = GameManager.Instance.CountEnemyKilled;
            TxtKillNumber.text = mCountEnemyKilled.ToString("N0", CultureInfo.InvariantCulture);
        }

        // Coins use != so the label also follows decreases.
        if (mCoin != GameManager.Instance.Money)
        {
            mCoin = GameManager.Instance.Money;
            TxtCoin.text = mCoin.ToString("N0", CultureInfo.InvariantCulture);
        }
    }

    public int Coin
    {
        get { return mCoin; }
        set { mCoin = value; }
    }

    private void SetLocalText()
    {
        lbPauseTitle.text = LocalizationManager.Instance.TextInGame.pause_uc;
        lbQuit.text = LocalizationManager.Instance.TextInGame.quit_uc;
        lbContinue.text = LocalizationManager.Instance.TextInGame.continue_uc;
    }

    public void SetHpPlayerBar(float hpPlayerCurrent, float hpPlayerMax)
    {
        mIsChangeHP = true;
        HpPlayerBar.value = hpPlayerCurrent / hpPlayerMax;
        Utilizer.FindChildByName(HpPlayerBar.transform, "ForegroundUp")
                .GetComponent<UISpriteWithFilter>().fillAmount = hpPlayerCurrent / hpPlayerMax;
        // Current HP is truncated for display, so 37.8 shows as "37/".
        TxtHpPlayerCurrent.text = ((int)hpPlayerCurrent).ToString() + "/";
        TxtHpPlayerMax.text = hpPlayerMax.ToString();
    }
    /// <summary>
    /// Heal display: the overlay jumps to the new fraction at once, while the main bar climbs to it
    /// in the coroutine.
    /// </summary>
    public void SetHpPlayerBarUp(float hpPlayerCurrent, float hpPlayerMax)
    {
        mIsChangeHP = false;
        Utilizer.FindChildByName(HpPlayerBar.transform, "ForegroundUp")
            .GetComponent<UISpriteWithFilter>().fillAmount = hpPlayerCurrent / hpPlayerMax;
        TxtHpPlayerMax.text = hpPlayerMax.ToString();
        StartCoroutine(IESetHpPlayerBarUp(hpPlayerCurrent, hpPlayerMax));
    }

    public void ClearHpBar()
    {
        HpPlayerBar.value = 0;
        TxtHpPlayerCurrent.text = "0/";
    }

    IEnumerator IESetHpPlayerBarUp(float hpPlayerCurrent, float hpPlayerMax)
    {
        float newHP = hpPlayerCurrent / hpPlayerMax;
        // The bar steps by 0.01 per pass with a 0.01 s scaled wait. Going from 0.5 to 0.8 takes 30
        // passes, and each wait lasts at least a frame.
        while (HpPlayerBar.value < newHP && !mIsChangeHP)
        {
            HpPlayerBar.value += 0.01f;
            // The shown number is the bar fraction of the max HP.
            TxtHpPlayerCurrent.text = ((int)(HpPlayerBar.value * hpPlayerMax ) ).ToString() + "/";
            yield return new WaitForSeconds(0.01f);
        }
    }
    public void SetBulletCurrent(int bullet)
    {
        TxtBulletCurrent[mCurrentWeapon].text = bullet.ToString();
        // Fill is 1 - bullet / max, so 12 of 30 gives 0.6. The max is parsed from the text after
        // '/', so SetBulletMax or PlayLevelUpWeaponEffect must first have written "/N" for this
        // slot.
        Gun[mCurrentWeapon].fillAmount = 1 -
            ((float)bullet / int.Parse(TxtBulletMax[mCurrentWeapon].text.Split('/')[1]));
        if (bullet == 0)
        {
            ReloadWarning[mCurrentWeapon].SetActive(true);
            // Turning each active warning off and on makes them all go through enabling again at
            // the same moment, including the one just shown.
            for (int i = 0; i < ReloadWarning.Length; i++)
            {
                if (ReloadWarning[i].activeSelf)
                {
                    ReloadWarning[i].SetActive(false);
                    ReloadWarning[i].SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// Float overload: the count is rounded for display, and any value at or below zero triggers
    /// the warning.
    /// </summary>
    public void SetBulletCurrent(float bullet)
    {
        TxtBulletCurrent[mCurrentWeapon].text = Mathf.RoundToInt(bullet).ToString();
        Gun[mCurrentWeapon].fillAmount = 1 -
            (bullet / int.Parse(TxtBulletMax[mCurrentWeapon].text.Split('/')[1]));
        if (bullet <= 0)
        {

            ReloadWarning[mCurrentWeapon].SetActive(true);
            for (int i = 0; i < ReloadWarning.Length; i++)
            {
                if (ReloadWarning[i].activeSelf)
                {
                    ReloadWarning[i].SetActive(false);
                    ReloadWarning[i].SetActive(true);
                }
            }
        }
    }


    public void ChangeListWeapon(WeaponType weaponType, int level, int bulletMax, int index)
    {
        // Indices beyond the known slots are ignored.
        if (GunEmp.Length <= index) return;

        // An empty slot gets alpha 0, which ChangeWeapon checks to refuse selecting it.
        if (weaponType == WeaponType.NONE)
        {
            GunEmp[index].transform.parent.GetComponent<UIButton>().enabled = false;
            TxtLevel[index].text = string.Empty;
            GunEmp[index].alpha = 0;
            Gun[index].fillAmount = 1;
            TxtBulletMax[index].text = string.Empty;
            TxtBulletCurrent[index].text = string.Empty;
        }
        else
        {
            GunEmp[index].transform.parent.GetComponent<UIButton>().enabled = true;
            TxtLevel[index].text = "lv." + level.ToString();
            // The sprite name is built from the lowercased enum name, so the atlas needs a
            // matching "wep_big_" sprite.
            GunEmp[index].spriteName = "wep_big_" + weaponType.ToString().ToLower();
            GunEmp[index].transform.parent.GetComponent<UIButton>().normalSprite = GunEmp[index].spriteName;
            GunEmp[index].MakePixelPerfect();
            GunEmp[index].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            Gun[index].fillAmount = 0;

            SetBulletMax(bulletMax, index);
        }

        // The slot is shown in both cases.
        GunEmp[index].transform.parent.gameObject.SetActive(true);
    }

    public void PlayLevelUpWeaponEffect(int index, WeaponBase weapon)
    {
        Transform lvUpWeapon = Gun[index].transform.parent;

        lvUpWeapon.GetComponent<TweenScale>().enabled = true;
        Utilizer.FindChildByName(lvUpWeapon, "WhiteEmptyWeapon").GetComponent<UISprite>().enabled = true;
        Utilizer.FindChildByName(lvUpWeapon, "WhiteEmptyWeapon").GetComponent<TweenAlpha>().enabled = true;

        TxtLevel[index].text = "lv." + weapon.Level;
        TxtBulletMax[index].text = "/" + weapon.BulletMax;

        // Remembered so OnTweenAlphaFinish hides the flash on this slot; a later level-up
        // overwrites it.
        currentLevelupWeaponIndex = index;

        ReloadWarning[index].SetActive(false);
        Gun[index].fillAmount = 0;
        // The slot is queued and then reset at once, which refills its current-ammo label and
        // clears the weapon's IsReloading.
        mReloadList.Add(index);
        BulletReset(index);
    }

    public void OnTweenAlphaFinish()
    {
        Utilizer.FindChildByName(Gun[currentLevelupWeaponIndex].transform.parent, "WhiteEmptyWeapon").GetComponent<UISprite>().enabled = false;
    }


    public void SetBulletMax(int bullet, int index)
    {
        TxtBulletMax[index].text = "/" + bullet.ToString();
        TxtBulletCurrent[index].text = bullet.ToString();
    }

    public void BulletReset(int gunID)
    {
        // Acts only on queued slots. It copies the number after '/' from the max label into the
        // current label.
        if (mReloadList.Contains(gunID))
        {
            mReloadList.Remove(gunID);
            TxtBulletCurrent[gunID].text = TxtBulletMax[gunID].text.Split('/')[1];
            ((WeaponBase)CharacterManager.Instance.player.WeaponList[gunID]).IsReloading = false;
        }
    }

    public void KillIncrease()
    {
        // Accepts thousands separators because DoUpdate writes "N0", but writes the value back
        // without them.
        int KillNumber = int.Parse(TxtKillNumber.text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
        KillNumber++;
        TxtKillNumber.text = KillNumber.ToString();
    }

	public void ChangeWeapon(string slot) 
	{
        IsButton = true;
		// The slot arrives as a string from the UI. Choosing the current slot starts a manual
		// reload instead of switching.
		int gunID = int.Parse(slot);
		if(gunID == mCurrentWeapon) 
		{ 
			IsButton = true;
            CharacterManager.Instance.player.ReloadManual();
			return; 
		}
		if(GunEmp[gunID].alpha == 0)
			return;

		// Highlights change only if the player accepts the switch: all are hidden, then the new
		// slot's tween is enabled.
		if(CharacterManager.Instance.player.ChangeWeapon(gunID)) 
		{
			for(int i = 0; i < UISelectWeapon.Length; i++) 
			{
				UISelectWeapon[i].GetComponent<TweenAlpha>().enabled = false;
                UISelectWeapon[i].alpha = 0;
			}
			mCurrentWeapon = gunID;
            UISelectWeapon[mCurrentWeapon].GetComponent<TweenAlpha>().enabled = true;
        }
	}

    public void ShowResult()
    {
        StartCoroutine(ResultDialog());
    }

    private IEnumerator ResultDialog() 
	{
		// The wait uses scaled time, so at the 0.5 scale set by GameManager it lasts 0.16 s of
		// real time before time stops.
		yield return new WaitForSeconds(0.08f);
		Time.timeScale = 0;
		PanelResult.SetActive(true);
	}

    public bool IsPause
    {
        get { return mIsPause; }
        set { mIsPause = value; }
    }

    public bool IsButton
    {
        get { return mIsButton; }
        set { mIsButton = value; }
    }

    public void Pause() 
	{
        IsButton = true;
        // Only the flag is set here; GameManager.Update sets timeScale to 0 on its next frame.
        // Audio is paused only when the panel exists.
        IsPause = true;
		if(mPanelPause != null) 
		{
			mPanelPause.SetActive(true);
            AudioManager.Instance.Pause();
		}
        DyingAlert.Instance.PauseTween(false);
	}	
	
	public void Retry() 
	{
        IsButton = true;
        IsPause = false;
		Time.timeScale = 1;
        mPanelPause.SetActive(false);
        AudioManager.Instance.Play();
        DyingAlert.Instance.PauseTween(true);
	}
	
	public void Replay() 
	{
		GameManager.Instance.Replay();
	}

	public void Exit() 
	{
		GameManager.Instance.Exit();
        AudioManager.Instance.Play();
	}
    public void ChangeTimeScale(float value)
    {
        if (PanelWeaponSelect == null || !PanelWeaponSelect.activeSelf)
            if (PanelMenu == null || !PanelMenu.activeSelf)
                if (PanelTutorial == null || !PanelTutorial.activeSelf)
                {
                    // Applied only when none of the three panels is active, with missing panels
                    // counted as inactive. For example, a slider value of 0.5 gives 1.0; otherwise
                    // time stops.
                    Time.timeScale = value * 2;
                    return;
                }
        Time.timeScale = 0;
    }

    public void ShowSelectWeapon()
    {
        // A value of 0 yields timeScale 0 on either branch, so time stops before the panel opens.
        ChangeTimeScale(0f);
        PanelWeaponSelect.SetActive(true);
    }

    public void ShowListWeapon()
    {
        Utilizer.FindChildByName(transform, "ListWeapon").gameObject.SetActive(true);
    }

    
}
