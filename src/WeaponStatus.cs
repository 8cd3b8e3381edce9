/*
 * Holds the four stats shared by battle weapons and shop cards: magazine size, shot interval,
 * attack and reload time. They are plain get/set properties with no checks.
 */
using UnityEngine;

public class WeaponStatus : MonoBehaviour
{
	private int mBulletMax;
	private float mTimeToNextAttack;
	private int mAttack;
	private float mReloadTime;

	public int BulletMax
	{
		get{
			return mBulletMax;
		}
		set{
			mBulletMax = value;
		}
	}
	
	public float TimeToNextAttack
	{
		get{
			return mTimeToNextAttack;
		}
		set{
			mTimeToNextAttack = value;
		}
	}
	
	public int Attack
	{
		get{
			return mAttack;
		}
		set{
			mAttack = value;
		}
	}
	
	public float ReloadTime
	{
		get{
			return mReloadTime;
		}
		set{
			mReloadTime = value;
		}
	}
}
