using UnityEngine;

/// <summary>
/// A cage around a hostage; the player touching it starts a fade, and RemovePrison frees the
/// hostage.
/// </summary>
public class Prison : MonoBehaviour {
	public TweenAlphaTk2d alphaEffect;
	public Hostage hostage;

	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag.Equals("Player"))
		{
			alphaEffect.enabled = true;
			// Disabling the collider makes the fade trigger only once.
			collider.enabled = false;
		}
	}

	public void RemovePrison()
	{
		// The hostage is moved out first so it survives when the cage is destroyed.
		hostage.transform.parent = CharacterManager.Instance.transform;
		hostage.Rescue();
		Destroy(gameObject);
	}
}
