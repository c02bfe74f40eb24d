/*
 * Turns HTML-style colour strings into colours for the stadium's flags and fans and passes them to
 * StadiumView.
 */
using System;
using UnityEngine;

public class StadiumData : SceneEntity
{
    public StadiumView StadiumView
    {
        get
        {
            return View as StadiumView;
        }
    }

    public void SetFlagsColor(string hex)
    {
        Color val;

        // A string that ColorUtility cannot parse is ignored without any message.
        if (ColorUtility.TryParseHtmlString(hex, out val))
        {
            StadiumView.SetFlagsColor(val);
        }
    }

    public void SetFlagsColor(string hexA, string hexB)
    {
        Color valA, valB;

        // Both strings must parse, or neither colour is applied.
        if (ColorUtility.TryParseHtmlString(hexA, out valA) && ColorUtility.TryParseHtmlString(hexB, out valB))
        {
            StadiumView.SetFlagsColor(valA, valB);
        }
    }

    public void SetFansColor(string hex)
    {
        Color val;

        if (ColorUtility.TryParseHtmlString(hex, out val))
        {
            StadiumView.SetFansColor(val);
        }
    }

    protected override Type GetViewType()
    {
        return typeof(StadiumView);
    }
}
