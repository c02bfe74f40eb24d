/*
 * Switches the goal's collider between solid and trigger; SetBlockGoal(true) makes it block.
 */
using RALNEZO;
using UnityEngine;

public class GoalView : EntityView
{
    [SerializeField]
    Collider thisCollider;

    public GoalData GoalData
    {
        get
        {
            return Data as GoalData;
        }
    }

    public void SetBlockGoal(bool block)
    {
        thisCollider.isTrigger = !block;
    }
}
