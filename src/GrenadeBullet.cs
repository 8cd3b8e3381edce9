/*
 * Throws a grenade along a ballistic arc, then after 1.5 seconds damages everything near it, shows
 * an explosion and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class GrenadeBullet : BulletBase {

	private GameObject mExplode;
	public override void BulletFly (Vector3 mPosTarget)
	{
		// Aiming is done in screen space: the target and CalRange's start point are both screen
		// coordinates.
		mPosTarget = GameManager.Instance.gameCamera.WorldToScreenPoint(mPosTarget);
		Vector3 rotationTarget = mPosTarget;
		rotationTarget.y = GameManager.Instance.gameCamera.WorldToScreenPoint(transform.localPosition).y;
		 
		Debug.Log(mPosTarget +  " = " + CalRange(mPosTarget) + " = " + Screen.width * 1.0f / 2);
		// Targets within half a screen width are aimed at directly; farther ones keep the launch
		// height and pull x back by the excess: Screen.width 1000 and range 700 move x back by
		// 200.
		if( CalRange(mPosTarget) < Screen.width *1.0f/ 2)
		{// if target is smaller than residual distance
			rotationTarget.y = mPosTarget.y;
		}
		else 
		{
			rotationTarget.x = mPosTarget.x  -  (CalRange(mPosTarget) - Screen.width *1.0f/ 2);
		}

		// Since the force is applied at the start, the onward rotation 
		// in X,Y,Z and the magnitude of the force can be varied to form the 
		// desired variations
		gameObject.rigidbody.velocity = Util.BallisticVel(GameManager.Instance.gameCamera.ScreenToWorldPoint(rotationTarget),transform.position) 
			+ new Vector3(0.1f,0,0);
		
		mExplode = MyPrefabManager.GetCommonPrefabPath("Explode") as GameObject;
		StartCoroutine(WaitForBoom());
	}

	IEnumerator WaitForBoom()
	{
		yield return new WaitForSeconds(1.5f);

		// Each collider within 10 units goes through GetHit as a body hit; colliders without
		// CharacterEntity are skipped there.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 10);

		for (int i = 0; i < hitColliders.Length; ++i)
		{
			
			CharacterEntity character = hitColliders[i].gameObject.GetComponent <CharacterEntity>();
			
			GetHit(character,true);
		}

		GameObject explode  = (Instantiate(mExplode)) as GameObject;
		explode.transform.parent = CharacterManager.Instance.transform;
		explode.transform.position = new Vector3(transform.position.x,transform.position.y,-0.1f);
		explode.transform.localScale = new Vector3(1.5f,1.5f,1);
		explode.SetActive(true);

		AudioManager.Instance.PlayExplodeSound(WeaponType.GRENADE);
		Destroy(gameObject);
	}
}
