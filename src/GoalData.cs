/*
 * Scene data for the goal: it links the goal to its GoalView and holds the real goal size in
 * metres.
 */
using RALNEZO;
using System;

public class GoalData : SceneEntity
{
    public const float REAL_GOAL_WIDTH = 7.32f;
    public const float REAL_GOAL_HEIGHT = 2.44f;

    public GoalView GoalView
    {
        get
        {
            return View as GoalView;
        }
    }

    protected override Type GetViewType()
    {
        return typeof(GoalView);
    }
}
