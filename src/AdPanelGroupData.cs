/*
 * Holds a rotating set of decoded ad images and their links for AdPanelGroupView. SetAds fills
 * parallel texture and URL arrays from base64 data and starts the view's cycling coroutine, which
 * then pulls one entry at a time through GetNextAd. Both getters advance one shared cursor, which
 * wraps to zero after the last entry, so 3 ads come out as 0, 1, 2, 0.
 */
using RALNEZO;
using UnityEngine;

public class AdPanelGroupData : SceneEntity
{
    Texture2D[] textures;
    string[] urls;
    /// <summary>
    /// A single instance is reused by every GetNextAd call, so callers receive the same object with
    /// its fields overwritten.
    /// </summary>
    AdInfo adInfo = new AdInfo();
    int index = 0;

    public AdPanelGroupView AdPanelGroupView
    {
        get
        {
            return View as AdPanelGroupView;
        }
    }

    protected override System.Type GetViewType()
    {
        return typeof(AdPanelGroupView);
    }

    public void SetAds(AdData ads)
    {
        // Null or empty input leaves any earlier ads in place and starts no routine.
        if (ads != null && ads.ads != null && ads.ads.Length > 0)
        {
            textures = new Texture2D[ads.ads.Length];
            urls = new string[ads.ads.Length];

            for (int i = 0; i < textures.Length; i++)
            {
                textures[i] = Base64.ToTexture(ads.ads[i].image);
                urls[i] = ads.ads[i].url;
            }

            AdPanelGroupView.StartRoutine();
        }
    }

    public Texture2D GetNextTexture()
    {
        if (textures != null && textures.Length > 0)
        {
            if (index >= textures.Length)
            {
                index = 0;
            }

            return textures[index++];
        }

        return null;
    }

    public AdInfo GetNextAd()
    {
        if (textures != null && textures.Length > 0)
        {
            if (index >= textures.Length)
            {
                index = 0;
            }

            adInfo.AdTexture = textures[index];
            adInfo.AdUrl = urls[index];
            index++;
        }
        else
        {
            adInfo.AdTexture = null;
            adInfo.AdUrl = null;
        }

        return adInfo;
    }
}
