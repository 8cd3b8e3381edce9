/*
 * Drives a pickup that falls under a parachute, loses its drag when it lands on a "MeshPiece"
 * surface and attaches to anything tagged "Player" that it touches. Init must run first, since it
 * looks up the "Parachute" child and the tweens that OnCollisionEnter and GetItemEffect use.
 * Subclasses start GetItemEffect after a pickup to float the item up, fade it and destroy it.
 */
using UnityEngine;
using System.Collections;

public class BaseItem : MonoBehaviour
{
    private TweenAlphaTk2d tweenAlphaEffect;
    private TweenAlphaTk2d tweenAlphaParachute;
    private TweenScale tweenScaleParachute;
    private TweenPosition tweenPositionParachute;
    private GameObject parachute;

    public GameObject Parachute
    {
        get
        {
            return parachute;
        }
        set
        {
            parachute = value;
        }
    }

    public virtual void Init (Transform parent)
    {
        parachute = Utilizer.FindChildByName(transform, "Parachute").gameObject;
		tweenAlphaParachute = parachute.GetComponent<TweenAlphaTk2d>();
		tweenScaleParachute = parachute.GetComponent<TweenScale>();
		tweenPositionParachute = parachute.GetComponent<TweenPosition>();
        tweenAlphaEffect = GetComponent<TweenAlphaTk2d>();

		// NGUI's EventDelegate finds the method by the string "DeleteParachute", so renaming that
		// method breaks the hookup without a compile error.
		tweenScaleParachute.onFinished.Add(new EventDelegate(this, "DeleteParachute"));
    }

    public virtual void GetShoot ()
    {
    }

    public virtual IEnumerator GetItemEffect ()
    {
        transform.GetComponent<BoxCollider>().enabled = false;
        transform.localEulerAngles = Vector2.zero;
        // Every position and rotation axis is frozen and gravity is turned off, so only the iTween
        // move below moves the item.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation 
            | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX 
            | RigidbodyConstraints.FreezePositionZ
            | RigidbodyConstraints.FreezePositionY;
        rigidbody.useGravity = false;

        Hashtable option = iTween.Hash("y", transform.localPosition.y + 7, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true);
        iTween.MoveTo(gameObject, option);
        tweenAlphaEffect.enabled = true;
        // The wait matches the 0.5 s tween, so the object is destroyed as the rise ends.
        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }

    public virtual void OnCollisionEnter(Collision coll)
    {
        if(coll.transform.name.Equals("MeshPiece"))
        {
            // Drag is nonzero only while the item is still falling, so the parachute tweens start
            // on the first landing only.
            if(rigidbody.drag != 0)
            {
                rigidbody.drag = 0;
				if(parachute != null && tweenScaleParachute.enabled == false)
				{
					tweenAlphaParachute.enabled = true;
					tweenScaleParachute.enabled = true;
					tweenPositionParachute.enabled = true;
				}
            }
        }
        else if(coll.transform.tag.Equals("Player"))
        {
            Destroy(Parachute);
            transform.parent = coll.transform;
            transform.position = coll.transform.position;
        }
    }

	public void DeleteParachute()
	{
		if (parachute != null) 
		{
			Destroy (parachute);
			parachute = null;
		}
	}
}
