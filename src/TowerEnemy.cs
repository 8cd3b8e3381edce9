/*
 * Runs a fixed tower enemy that reuses the sniper enemy's setup and attack. On each enable it
 * takes the stage level, registers with CharacterManager's enemy list and MapManager's obstruction
 * list, and sets its range to 50. DoUpdate pins it at local (0, 15, 0) while it is alive and not
 * frozen, and faces it toward the target.
 */
using UnityEngine;

public class TowerEnemy : SniperEnemy
{
    private void OnEnable()
    {
        Level = GameManager.Instance.LevelStage;
		// The stage level is passed as Init's argument, and DistanceToTarget is set afterwards so
		// it overrides any range Init sets.
		base.Init(Level);
		DistanceToTarget = 50;

        CurrentActionType = ActionType.IDLE;
        GetComponent<TweenAlphaTk2d>().enabled = false;
        GetComponent<tk2dSprite>().color = Color.white;
        MyTransform.localEulerAngles = Vector3.zero;
        MyTransform.localPosition = new Vector3(0, 15, 0);
        CharacterManager.Instance.ListEnemies.Add(GetComponent<BaseEnemy>());
        IsInited = true;
        MapManager.Instance.ListObstructions.Add(MyTransform);
    }

    public override void DoUpdate ()
    {
        // Nothing runs until OnEnable has finished and set IsInited.
        if(IsInited == false)
        {
            return;
        }

        if(CurrentActionType != ActionType.DIED && CurrentActionType != ActionType.FREEZE)
        {
            MyTransform.localPosition = new Vector3(0, 15, 0);
            Attack();
        }
        
        if(MyTransform.position.x > TargetTransform.position.x)
        {
            MyTransform.localScale = new Vector3(1, MyTransform.localScale.y, MyTransform.localScale.z);
        }
        else
        {
            MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y, MyTransform.localScale.z);
        }
    }

    public override void Died ()
    {
        // Died only removes the tower from the obstruction list and does not call the base
        // implementation.
        MapManager.Instance.ListObstructions.Remove(MyTransform);
    }

    /// <summary>
    /// The empty override keeps the base class collision handling from running for the tower.
    /// </summary>
    public override void OnCollisionEnter(Collision coll)
    {
    }
}
