/*
 * Dropped coin: on Start it hops 5 units up, and after 5 seconds it fades out and is destroyed 0.4
 * seconds later. A Player-layer collision credits Money, parents the coin to the player and runs a
 * short rise-and-settle path before destroying it.
 */
using UnityEngine;

public class CoinEntity : MonoBehaviour
{
	public int Money {
		get;
		set;
	}
	
	bool isPlayerGet;
	public float power = 1000.0F;
	public float radius = 5.0F;
	
	// Use this for initialization
	void Start ()
	{
		iTween.MoveTo(gameObject, iTween.Hash("y",transform.localPosition.y + 5, "islocal",true,"time", 0.2f, "easetype",iTween.EaseType.easeOutCubic));
		Invoke("fadeoutCoin", 5);
	}
	void Update ()
	{
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if(LayerMask.LayerToName(collision.gameObject.layer).Equals("Player"))
		{
			AudioManager.Instance.PlayEffectSound(SoundEffectType.COIN);
			rigidbody.useGravity = false;
			collider.isTrigger = true;
			GameManager.Instance.Money += Money;
			transform.parent = collision.transform;
			
			Vector3 start = Vector3.zero;
			
			transform.localPosition = start;
			
			Vector3[] arrPaths = new Vector3[3];
			arrPaths[0] = start;
			arrPaths[1] = start + new Vector3(0,8,0);
			arrPaths[2] = start + new Vector3(0,5,0);
			
			iTween.MoveTo(gameObject, iTween.Hash("movetopath",false,"islocal",true, "path", arrPaths , "time", 0.5f, "easetype",iTween.EaseType.linear,"oncomplete","completeMove"));
			// Stops the fade timer's removeCoin from destroying the coin while the pickup path is
			// still running; completeMove clears the flag first.
			isPlayerGet = true;
		}
	}
	
	void completeMove()
	{
		isPlayerGet = false;
		removeCoin();
	}
	
	void fadeoutCoin()
	{
		GetComponent<TweenAlphaTk2d>().enabled = true;
		Invoke("removeCoin",0.4f);
	}
	
	void removeCoin() 
	{
		if(!isPlayerGet)
		{
			Destroy(gameObject);
		}
	}
}
