/*
 * Freezes the grave's position and rotation once it collides with a MeshPiece.
 */
using UnityEngine;

public class Grave : MonoBehaviour {

	public Grave ()
	{
	}
	
	public virtual void OnCollisionEnter(Collision coll)
	{
		if(coll.transform.name.Equals("MeshPiece"))
		{
			rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		}
	}
}
