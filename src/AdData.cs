using System;

[Serializable]
public class AdData : JsonData<AdData>
{
    public Ad[] ads;

    [Serializable]
    public class Ad
    {
        /// <summary>
        /// Base64 PNG.
        /// </summary>
        public string image;
        public string url;
    }
}
