using UnityEngine;

public class AdInfo
{
    public Texture2D AdTexture { get; set; }
    public string AdUrl { get; set; }
}
