/*
 * Resamples a texture to a new size with bilinear filtering and returns a new ARGB32 texture
 * without mipmaps; the source texture is not changed.
 */
using UnityEngine;

public class TextureUtils : MonoBehaviour
{
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, TextureFormat.ARGB32, false);
        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                // The coordinates are fractions of the target size, so the last pixel samples just
                // short of 1.
                Color newColor = source.GetPixelBilinear((float)j / result.width, (float)i / result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        return result;
    }

}
