/*
 * A fence-type tower holding a machine-gun enemy, labelled with the current stage level. When its
 * HP reaches zero, the enemy dies, the stage level goes up, and smoke and a gift box appear.
 */
using UnityEngine;

public class TowerEntity : FenceEntity_Scripts
{

	private TowerEnemy mTowerEnemy;
	Transform smoke;
	EasyFontTextMesh LblLevelTower;
	
	public override void  Init (params object[] inputs)
	{
		base.Init (inputs);
		// Fixed base stats are set before Level is assigned at the end of Init.
		CurrentHp = MaxHP = 280;
		Defence = 130;
		LblLevelTower = Utilizer.FindChildByName(transform, "LblLevel").GetComponent<EasyFontTextMesh>();
		// The label is set from the stage level at spawn; LevelStage increments only on
		// destruction.
		LblLevelTower.Text = GameManager.Instance.LevelStage + "";
		LblLevelTower.gameObject.SetActive(true);
		
		mTowerEnemy = Utilizer.FindChildByName(transform, "MachineEnemy").GetComponent<TowerEnemy>();
		smoke = Utilizer.FindChildByName(CharacterManager.Instance.transform, "Smoke");
		smoke.gameObject.SetActive(false);
		mTowerEnemy.CurrentActionType = ActionType.IDLE;
		mTowerEnemy.gameObject.SetActive(true);
		
		//FORCE OBJECT IS NOT INFLUENCED BY PHYSIC. WHEN THE PLAYER COLLIDES WITH AN OBJECT, THE OBJECT IS NOT PUSH OR THROW
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

		Level = GameManager.Instance.LevelStage;
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact(damage, contactPoint);

		if (CurrentHp <= 0)
		{
			LblLevelTower.gameObject.SetActive(true);
			mTowerEnemy.CurrentActionType = ActionType.DIED;
			// Every tower destroyed raises the stage level used by later towers.
			GameManager.Instance.LevelStage++;
			StartAnimation();
		}
	}
	
	void StartAnimation()
	{
		AudioManager.Instance.PlayExplodeSound(WeaponType.TOWER);
		// Smoke is placed 2 units left and 2 units up from the tower. The gift box spawns 10 units
		// above it under the same parent.
		smoke.localPosition = transform.localPosition + new Vector3(-2, 2, 0);
		smoke.gameObject.SetActive(true);
		GameObject box = MyPrefabManager.GetCommonPrefabPath("BoxGift") as GameObject;
		GameObject boxInstance = Instantiate (box) as GameObject;
		boxInstance.transform.parent = transform.parent;
		boxInstance.transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 10, transform.localPosition.z);
	}
	
}    // end class TowerEntity
