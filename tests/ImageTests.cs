/*
 * Checks that Base64 turns base64 PNG text into a texture of the same size and back again, returns
 * null for null or empty input and throws on malformed text.
 */
using System;
using UnityEngine;
using Xunit;

public class ImageTests
{
    [Fact]
    public void Base64PngGivesATextureOfItsSizeAndRoundTrips()
    {
        string png = Convert.ToBase64String(new Texture2D(5, 3).EncodeToPNG());

        Texture2D texture = Base64.ToTexture(png);

        Assert.Equal(5, texture.width);
        Assert.Equal(3, texture.height);
        // A string match needs the re-encoded PNG to come out byte for byte the same as the
        // original.
        Assert.Equal(png, Base64.ToBase64(texture));
    }

    [Fact]
    public void NoTextGivesNoTextureAndBadTextThrows()
    {
        Assert.Null(Base64.ToTexture(null));
        Assert.Null(Base64.ToTexture(""));
        Assert.Null(Base64.ToBase64(null));
        Assert.Throws<FormatException>(() => Base64.ToTexture("not base64!"));
    }
}
