/*
 * Converts between base64 strings and Unity textures; decoding accepts any image format LoadImage
 * can read, while encoding always produces PNG data.
 */
using UnityEngine;
using System;

public class Base64 : MonoBehaviour {
    public static Texture2D ToTexture(string base64) {
        if (string.IsNullOrEmpty(base64)) {
            return null;
        }
        // Malformed text throws FormatException here; null, empty or undecodable input returns null.
        var bytes = Convert.FromBase64String(base64);
        // The 1x1 size is only provisional, because LoadImage resizes the texture to the decoded
        // image's dimensions.
        var tex = new Texture2D(1, 1);
        return tex.LoadImage(bytes) ? tex : null;
    }

    public static string ToBase64(Texture2D texture) {
        if (texture == null) {
            return null;
        }
        var bytes = texture.EncodeToPNG();
        return Convert.ToBase64String(bytes);
    }
}
