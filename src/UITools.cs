using UnityEngine;

public static class UITools
{
    /// <summary>
    /// The first camera whose culling mask holds the layer, or null.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera camera in Camera.allCameras)
        {
            if ((camera.cullingMask & (1 << layer)) != 0)
            {
                return camera;
            }
        }
        return null;
    }
}
