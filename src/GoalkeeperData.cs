/*
 * Scene data for the keeper: it asks the view's GoalAnimationMatrix whether a target lies in the
 * save rectangle, and it resets the view only when one was found on the scene.
 */
using UnityEngine;
using RALNEZO;

public class GoalkeeperData : SceneEntity
{
    public GoalkeeperView GoalkeeperView
    {
        get
        {
            return View as GoalkeeperView;
        }
    }

    public bool IsInSaveRange(Vector3 target)
    {
        return GoalkeeperView.GoalAnimationMatrix.IsInSaveRect(target);
    }

    public void Reset()
    {
        if (View != null)
        {
            GoalkeeperView.Reset();
        }
    }

    protected override System.Type GetViewType()
    {
        return typeof(GoalkeeperView);
    }
}
