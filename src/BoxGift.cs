/*
 * Gift box that reacts to collisions: touching a MeshPiece clears its drag, while touching a
 * Player spawns a randomly skinned toy in its place, plays the item sound, pays out LevelStage
 * times 1000 money and destroys the box.
 */
using UnityEngine;


public class BoxGift : MonoBehaviour
{
	public BoxGift ()
	{
	}
	// Raises the collision enter event based on gift
	public virtual void OnCollisionEnter(Collision coll)
	{
		if(coll.transform.name.Equals("MeshPiece"))
		{
			if(rigidbody.drag != 0)
			{
				rigidbody.drag = 0;
			}
		}
		else if(coll.transform.tag.Equals("Player"))
		{
			GameObject mToys = MyPrefabManager.GetCommonPrefabPath("Toys") as GameObject;
			GameObject mToysClone =  Instantiate(mToys) as GameObject;
			mToysClone.transform.parent = transform.parent;
			mToysClone.transform.localPosition = transform.localPosition;
			// Random.Range with ints excludes the upper bound, so the sprite is toy_1 to toy_4.
			mToysClone.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("toy_" + Random.Range(1,5));
			mToysClone.SetActive(true);
			AudioManager.Instance.PlayEffectSound(SoundEffectType.ITEM);
			GameManager.Instance.Money += GameManager.Instance.LevelStage*1000;
			Destroy(gameObject);
		}
	}
}
