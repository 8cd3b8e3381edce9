/*
 * Implements a pickup that raises the level of one random equipped weapon that is still below
 * WeaponDataTemp.LevelMax. It saves the new level to the profile, reloads that slot's weapon data
 * on the player and shows the HUD level-up effect. Unlike the health and shield pickups, it does
 * not check whether the player is alive.
 */
using UnityEngine;
using System.Collections;

public class LevelUpItem : BaseItem
{
	private tk2dSprite avatar;

	public override void Init (Transform parent)
	{
		base.Init(parent);
		avatar = GetComponent<tk2dSprite>();
		rigidbody.useGravity = true;
	}

	public override void GetShoot ()
	{
		base.GetShoot ();
	}

	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
		if(coll.transform.tag.Equals("Player"))
		{
			AudioManager.Instance.PlayEffectSound(SoundEffectType.ITEM);
			avatar.SetSprite("pu_lvup");
			StartCoroutine(LevelUpCurrentWeapon());
		}
	}

	private IEnumerator LevelUpCurrentWeapon()
	{
		StartCoroutine(GetItemEffect());
		int[] listActivedWeapon = SaveManager.MyProfile.ListActiveWeapon;
        ArrayList upgradableTypes = new ArrayList();
		ArrayList upgradableSlots = new ArrayList();
		for(int i = 0; i < listActivedWeapon.Length; i ++)
		{
			// A slot value of -1 or lower means the slot has no weapon and is skipped.
			if(listActivedWeapon[i] > -1)
			{
				// upgradableTypes holds weapon types and upgradableSlots holds slot indices. They
				// are kept parallel so one random index picks both.
				if(SaveManager.MyProfile.GetLevel((WeaponType)listActivedWeapon[i]) < WeaponDataTemp.LevelMax)
				{
					upgradableTypes.Add(listActivedWeapon[i]);
					upgradableSlots.Add(i);
				}
			}
		}

		if(upgradableTypes.Count > 0)
		{
			// The upper bound is exclusive, so every upgradable entry can be picked and none lies
			// out of range.
			int weaponLUIndex = Random.Range(0, upgradableTypes.Count);
			WeaponType weaponType = (WeaponType)(int)upgradableTypes[weaponLUIndex];
			int newLevel = SaveManager.MyProfile.GetLevel(weaponType) + 1;
			SaveManager.MyProfile.SetLevel(newLevel, weaponType);
			int index = (int)upgradableSlots[weaponLUIndex];
			// The slot index from the profile is used directly as the index into the player's
			// WeaponList.
			WeaponBase weapon = (WeaponBase)CharacterManager.Instance.player.WeaponList[index];
			weapon.InitData(WeaponDataTemp.GetWeaponData(weaponType));
			HUDManager.Instance.PlayLevelUpWeaponEffect(index, weapon);
		}
		// If no weapon can be upgraded, only the pickup effect plays.
		yield return null;
	}

	public override IEnumerator GetItemEffect ()
	{
        StartCoroutine(base.GetItemEffect());
		yield return null;
	}
}
