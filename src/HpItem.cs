/*
 * Implements a health pickup that, when the player touches it while alive, swaps its sprite,
 * starts the base float-and-fade effect and heals the player by a random amount.
 */
using UnityEngine;
using System.Collections;

public class HpItem : BaseItem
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
		// The base handler runs first, so the item is already attached to the player before the
		// alive check.
		base.OnCollisionEnter(coll);
		if(coll.transform.tag.Equals("Player"))
		{
            if(CharacterManager.Instance.player.CurrentActionType == ActionType.DIED 
               || CharacterManager.Instance.player.CurrentHp <= 0)
            {
                return;
            }
            AudioManager.Instance.PlayEffectSound(SoundEffectType.ITEM);
			avatar.SetSprite("pu_hp");
            StartCoroutine(RecoveryHpForPlayer());
		}
	}

    private IEnumerator RecoveryHpForPlayer()
    {
        if(CharacterManager.Instance.player.CurrentActionType == ActionType.DIED
           || CharacterManager.Instance.player.CurrentHp <= 0)
        {
            yield break;
        }
        StartCoroutine(GetItemEffect());
        // The roll is 0 to 9: values 0 to 5 heal 25 (60%), 6 to 8 heal 50 (30%) and 9 heals 100
        // (10%).
        int random = Random.Range(0, 10);
        if(random <= 5)
        {
            CharacterManager.Instance.player.RecoveryHp(25);
        }
        else if(random > 5 && random <= 8)
        {
            CharacterManager.Instance.player.RecoveryHp(50);
        }
        else
        {
            CharacterManager.Instance.player.RecoveryHp(100);
        }
        yield return null;
    }

    public override IEnumerator GetItemEffect ()
    {
        // The base coroutine is started on its own, so the effect runs to its end without the
        // caller having to wait for it.
        StartCoroutine(base.GetItemEffect());
    	yield return null;
    }
}
