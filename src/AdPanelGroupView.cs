/*
 * Shows the data's current ad on every child AdPanel, moves to the next ad every CHANGE_DELAY
 * seconds, and opens the shown ad's link when the object is clicked. The cycle is started both
 * from Start and from AdPanelGroupData.SetAds.
 */
using RALNEZO;
using System.Collections;
using UnityEngine;

public class AdPanelGroupView : EntityView
{
    public const float CHANGE_DELAY = 20f;

    AdPanel[] panels;
    Coroutine routine;
    string currentUrl;

    public AdPanelGroupData AdPanelGroupData
    {
        get
        {
            return Data as AdPanelGroupData;
        }
    }

    protected override void OnDataBinded()
    {
        base.OnDataBinded();
        
        panels = GetComponentsInChildren<AdPanel>();
    }

    public void StartRoutine()
    {
        // Both callers reach this, and the check keeps them from running two cycles at once.
        if (routine == null)
        {
            routine = StartCoroutine(AdRoutine());
        }
    }

    IEnumerator AdRoutine()
    {
        while (true)
        {
            var adInfo = AdPanelGroupData.GetNextAd();

            if (adInfo != null)
            {
                ShowAd(adInfo.AdTexture);
                currentUrl = adInfo.AdUrl;
            }

            yield return new WaitForSeconds(CHANGE_DELAY);
        }
    }

    void ShowAd(Texture2D texture)
    {
        foreach (var panel in panels)
        {
            panel.ShowAd(texture);
        }
    }

    void Start()
    {
        StartRoutine();
    }

    /// <summary>
    /// Unity calls this only for objects with a collider; a null or empty URL opens nothing.
    /// </summary>
    void OnMouseDown()
    {
        if (!string.IsNullOrEmpty(currentUrl))
        {
            Application.OpenURL(currentUrl);
        }
    }
}
