/*
 * Flamethrower driven by touch input in Update; CreateBullet is empty. A touch in the upper two
 * thirds of the screen on the "TouchTarget" object starts the flame, and from then on only that
 * finger is tracked. Each frame the held flame spends fuel through OnFire and re-aims at the
 * finger. Lifting the finger or running dry puts the flame out. The fuel tank is reparented
 * outside the weapon, so OnEnable and OnDisable show and hide it by hand.
 */
using UnityEngine;

public class FireGun : WeaponBase {

	public GameObject fireEffect;
	public FireBullet fireScript;
	/// <summary>
	/// isPress is true while a flame is held, and touchFingerId then names the finger that owns it.
	/// </summary>
	private int touchFingerId;
	private bool isPress;
	public Transform fuelTank;
	/// <summary>
	/// Seconds of flame accumulated toward the next ammo unit; starting at 1 makes the first frame
	/// of firing spend a unit at once.
	/// </summary>
	private float timeBullet = 1f;

	public override void Init (CharacterEntity character, WeaponType weaponType)
	{
		base.Init (character, weaponType);
		if(CurrentCharacterType == CharacterType.ENEMY) {
			Target = CharacterManager.Instance.player.transform;
		}

		if(Cartouche) Cartouche.gameObject.SetActive(false);
		Turret = Utilizer.FindChildByName(MyTransform, "Turret");
		fireScript.SetDamage(Attack);
		// The tank hangs on the weapon's grandparent, so the weapon's own activation does not
		// switch it.
		fuelTank.parent = transform.parent.parent;
		fuelTank.localPosition = new Vector3(-0.046f, -0.036f, 0);

	}

	private void OnDisable()
	{
		// Hides the tank and puts out the flame when the weapon is switched away, as the finger's
		// release is not seen while it is away.
		fuelTank.gameObject.SetActive(false);
		isPress = false;
		fireScript.gameObject.SetActive(false);
		fireEffect.particleSystem.Stop();
		MasterAudio.StopAllOfSound("flame_shot");
	}
	
	
	
	private void OnEnable()
	{
		fuelTank.gameObject.SetActive(true);
	}

	public override bool ChangeWeapon ()
	{
		IsVibrating = false;
		ChangeWeaponFinish();
		if(BulletCurrent < 0) return false;
		if(CurrentAnimator.IsPlaying("Reload")){
			CurrentAnimator.Stop();
		}
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("hand_flamethrower");
		if(IsReloading) {
			ReloadAnimation();
		}
		return true;
	}

	public override void ReloadAnimationFinish ()
	{
		base.ReloadAnimationFinish ();
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("hand_flamethrower");
	}
	
	public override void CreateBullet (Vector2 posEnd)
	{
	}

	public override void UpdateEulerAngles (Vector3 targetPosPixel)
	{
		base.UpdateEulerAngles (targetPosPixel);
	}

	public override void ReloadAnimation ()
	{
		base.ReloadAnimation ();
	}

	public override void HandleWhenPlayerDied ()
	{
		base.HandleWhenPlayerDied ();
	}

	public override void CartoucheAction ()
	{
		base.CartoucheAction ();
	}

	public override void Update ()
	{
		base.Update ();
		if (!isPress)
		{
			foreach (Touch touch in Input.touches)
			{
				if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					if(UICamera.selectedObject != null && UICamera.selectedObject.name == "TouchTarget")
					{
						// Screen y counts up from the bottom, so touches in the bottom third are
						// ignored.
						if(touch.position.y > Screen.height/3)
						{
							if(OnFire())
							{
								isPress = true;
								touchFingerId = touch.fingerId;
								fireEffect.particleSystem.Play();
								fireScript.gameObject.SetActive(true);
								fireEffect.transform.localScale = new Vector3(1f , 1f , 1f);
								iTween.ScaleTo(fireEffect , new Vector3( 2.9f , 2.3f , 1f),1f);
								MasterAudio.PlaySound("flame_shot" , 1f );
							}
							
							// Returns after the first qualifying touch whether or not OnFire
							// allowed firing.
							return;
						}
					}
				}
			}
		}
		else
		{
			foreach (Touch touch in Input.touches)
			{
				if(touch.fingerId == touchFingerId)
				{
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						isPress = false;
						fireScript.gameObject.SetActive(false);
						fireEffect.particleSystem.Stop();
						// Clearing the selection means a new press must select the touch target
						// again.
						UICamera.selectedObject = null;
						MasterAudio.StopAllOfSound("flame_shot");
						MasterAudio.PlaySound("flame_shot_end" , 1f );
					}
					else
					{
						if(OnFire())
						{
							UpdateEulerAngles(GameManager.Instance.gameCamera.ScreenToWorldPoint(touch.position));
						}
						else
						{
							isPress = false;
							fireScript.gameObject.SetActive(false);
							fireEffect.particleSystem.Stop();
							UICamera.selectedObject = null;
							MasterAudio.StopAllOfSound("flame_shot");
							MasterAudio.PlaySound("flame_shot_end" , 1f );
						}
					}
				}
			}
		}
	}

	private bool OnFire()
	{
		if(BulletCurrent > 0 && !IsReloading)
		{
			// Example: with 5 ammo and timeBullet at 1, a 0.02 s frame gives 1.02, so ammo drops
			// to 4 and timeBullet to 0.02, and the HUD shows 3.98, draining smoothly across the
			// next second.
			timeBullet += Time.deltaTime;
			if(timeBullet > 1)
			{
				BulletCurrent -= 1;
				timeBullet -= 1;
			}
			if(CurrentCharacterType == CharacterType.PLAYER) {
				// Only the player's active weapon updates the HUD.
				if(CharacterManager.Instance.player.CurrentWeapon == this)
				{
					HUDManager.Instance.SetBulletCurrent (BulletCurrent - timeBullet);
				}
			}
			return true;
		}
		return false;
	}
}
