/*
 * Each time the object is enabled, returns it to the "Effect" pool after timeOut seconds.
 */
using UnityEngine;
using PathologicalGames;

public class AutoRecycle : MonoBehaviour {

	public float timeOut;
	
	private void OnEnable()
	{
		Invoke("Deactive", timeOut);
	}
	
	private void Deactive()
	{
			PoolManager.Pools["Effect"].Despawn(transform);
	}
}
