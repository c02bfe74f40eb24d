using UnityEngine;

public class AdPanel : MonoBehaviour
{
    public void ShowAd(Texture2D texture)
    {
        GetComponent<Renderer>().material.mainTexture = texture;
    }
}
