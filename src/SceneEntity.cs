/*
 * Finds the view for each data subclass by searching the scene for the type it names. It logs an
 * error and returns null when no such object exists.
 */
using RALNEZO;
using System;
using UnityEngine;

public abstract class SceneEntity : EntityData
{
    protected override RALNEZO.EntityView GetView()
    {
        var view = (EntityView)UnityEngine.Object.FindObjectOfType(GetViewType());
        if (view == null)
        {
            Debug.LogError("View not found on scene: " + GetViewType());
        }

        return view;
    }

    protected abstract System.Type GetViewType();
}
