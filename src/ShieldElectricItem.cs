/*
 * Implements a shield pickup that, when a living player touches it, swaps its sprite, starts the
 * base float-and-fade effect and turns on the player's electric shield.
 */
using UnityEngine;
using System.Collections;

public class ShieldElectricItem : BaseItem
{
	private tk2dSprite avatar;

	public override void Init (Transform parent)
	{
		base.Init (parent);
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
            if(CharacterManager.Instance.player.CurrentActionType == ActionType.DIED 
               || CharacterManager.Instance.player.CurrentHp <= 0)
            {
                return;
            }
			AudioManager.Instance.PlayEffectSound(SoundEffectType.ITEM);
			avatar.SetSprite("pu_shield");
			StartCoroutine(ActivateShieldForPlayer());
		}
	}

    private IEnumerator ActivateShieldForPlayer()
    {
        // The player's state is checked again when the coroutine starts, so a dead player gets no
        // shield and the item stays.
        if(CharacterManager.Instance.player.CurrentActionType == ActionType.DIED
           || CharacterManager.Instance.player.CurrentHp <= 0)
        {
            yield break;
        }
        StartCoroutine(GetItemEffect());
		CharacterManager.Instance.player.ActiveShieldElectric();
        yield return null;
    }

    public override IEnumerator GetItemEffect ()
    {
        // The base effect runs as its own coroutine and is not waited on here.
        StartCoroutine(base.GetItemEffect());
    	yield return null;
    }
}
