/*
 * Breakable fence treated as an enemy obstruction. Each enable resets its stats to 120 HP and 100
 * defence, restores its original layer and registers it in the map's obstruction list. A Player
 * collision sets ForceStop on that character and remembers it. Damage shrinks the HP bar, and at
 * zero HP the fence cracks and fades after 0.5 s. After 1 s it releases the stopped characters,
 * clears stuck projectiles, deactivates and unregisters itself.
 */
using UnityEngine;
using System.Collections;

public class FenceEntity_Scripts : BaseEnemy {
	
	Collider[] hitColliders;
	private float radius = 10f;
	System.Collections.ArrayList stoppedCharacters;
	CharacterEntity characterEntity;
	public Transform posTrigger;
	int orgLayer;

	void Awake()
	{
		// Saved once so OnEnable can undo the layer change made on death when the fence is reused.
		orgLayer = gameObject.layer;
	}
	void OnEnable(){
		Init();
		gameObject.layer = orgLayer;
	}
	
	public override void Init (params object[] inputs)
	{
		base.Init(inputs);
		CurrentCharacterType = CharacterType.ENEMY;
		CurrentActionType    = ActionType.IDLE;
		CurrentHp			 = MaxHP = 120;
		Defence				 = 100;
		Diffusion			 = false;
		CurrentAnimator		 = GetComponent<tk2dSpriteAnimator>();
		CurrentAnimator.StopAndResetFrame();
		GetComponent<tk2dSprite>().color = Color.white;
		rigidbody.isKinematic = false;
		stoppedCharacters = new System.Collections.ArrayList();
		MapManager.Instance.ListObstructions.Add(MyTransform);
	}

	public override void Reset ()
	{
		base.Reset ();
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
	
	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{

		// Hits after death are ignored, so the death sequence and its timers start only once.
		if(CurrentActionType == ActionType.DIED){
			return;
		}

		CurrentHp -= damage;
		HpBar.gameObject.SetActive(true);
		// Shifts the bar left by the lost fraction: 60 of 120 HP gives an x of -0.5.
		HpBarContent.ClipRect = new Rect(CurrentHp/MaxHP - 1,0,1,1);
		
		if(CurrentHp <=0)
		{
			CurrentActionType = ActionType.DIED;
			CurrentAnimator.Play("Cracked");
			AudioManager.Instance.PlayExplodeSound(WeaponType.FENCE);
			gameObject.layer = CharacterManager.Instance.player.gameObject.layer;
			Invoke("AlphaFence",0.5f);
			Invoke("RemoveFence", 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public override void OnCollisionEnter(Collision collision)
	{
		if(LayerMask.LayerToName(collision.gameObject.layer).Equals("Default"))
		{
			// On touching a Default-layer object, the fence becomes kinematic one second later and
			// the HP bar gets the negated fence rotation.
			StartCoroutine(IESetKinematic());
			HpBar.transform.localEulerAngles = new Vector3(-transform.localEulerAngles.x,-transform.localEulerAngles.y,-transform.localEulerAngles.z);
		}else if(LayerMask.LayerToName(collision.gameObject.layer).Equals("Player"))
		{
		   characterEntity = collision.gameObject.GetComponent<CharacterEntity>();
		   stoppedCharacters.Add(characterEntity);
		   if(characterEntity != null)
		      characterEntity.ForceStop = true;
		}
	}
	
	System.Collections.IEnumerator IESetKinematic()
	{
		yield return new WaitForSeconds(1);
		rigidbody.isKinematic = true;
		HpBar.eulerAngles = Vector3.zero;
	}
	
	void AlphaFence()
	{
		GetComponent<TweenAlphaTk2d>().enabled = true;
	}
	
	void RemoveFence()
	{
		
		for(int i = 0; i < stoppedCharacters.Count; i ++){
			if((CharacterEntity)stoppedCharacters[i] != null){
				((CharacterEntity)stoppedCharacters[i]).ForceStop = false;
			}
		}
		// Projectiles stuck in the fence are parented to it; each shuriken or bow child is removed
		// before the fence is deactivated.
		foreach(Transform child in transform)
		{
			if(child.GetComponent<ShurikenBullet>()!= null){
				child.GetComponent<ShurikenBullet>().RemoveBullet(null);
			}else if(child.GetComponent<BowBullet>() != null)
			{
				child.GetComponent<BowBullet>().DeleteBow();
			}
		}
		gameObject.SetActive(false);
		MapManager.Instance.ListObstructions.Remove(MyTransform);
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = new Color( 1,1,1 , 0.5F);
		Gizmos.DrawSphere( posTrigger.transform.position , radius);
	}
}
