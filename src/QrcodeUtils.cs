/*
 * Builds QR code textures and sprites. MakeModules asks QRCoder for the matrix and strips its
 * built-in quiet zone. MakeQrcodeTexture then adds margin modules on each side and scales the
 * result to the requested pixel size, giving each pixel the colour of the module it falls in.
 */
using System;
using QRCoder;
using UnityEngine;

/// <summary>
/// 生成二维码图片:QRCoder 算出模块矩阵,按 width x height 画进 Texture2D(黑色模块,白色底)。
/// margin 是四周留白的模块数(分享海报里为 0,单独显示的二维码页为 1);
/// eccLevel 是纠错等级 0 L(约7%) 1 M 2 Q 3 H(约30%)。
/// </summary>
public static class QrcodeUtils
{
    //QRCoder 的矩阵四周自带 4 个模块的留白
    private const int QRCODER_QUIET_ZONE = 4;

    public static Texture2D MakeQrcodeTexture(string content, int width, int height, int margin, int eccLevel)
    {
        bool[,] modules = MakeModules(content, eccLevel);
        int core = modules.GetLength(0);
        margin = Math.Max(margin, 0);
        // count modules, margins included, are spread across each axis; a non-square texture
        // stretches the code.
        int count = core + margin * 2;

        Texture2D texture = new Texture2D(width, height);
        Color[] pixels = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            //贴图的 y 从下往上,矩阵的行从上往下
            int row = (height - 1 - y) * count / height - margin;
            for (int x = 0; x < width; x++)
            {
                int col = x * count / width - margin;
                bool dark = row >= 0 && row < core && col >= 0 && col < core && modules[row, col];
                pixels[y * width + x] = dark ? Color.black : Color.white;
            }
        }
        texture.SetPixels(pixels);
        texture.Apply();
        return texture;
    }

    public static Sprite MakeQrcodeSprite(string content, int width, int height, int margin, int eccLevel)
    {
        Texture2D texture = MakeQrcodeTexture(content, width, height, margin, eccLevel);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// 二维码模块矩阵(去掉 QRCoder 自带的留白),true 为黑色模块。
    /// </summary>
    private static bool[,] MakeModules(string content, int eccLevel)
    {
        // Levels outside 0..3 are clamped, and null content is encoded as an empty string.
        QRCodeGenerator.ECCLevel level = (QRCodeGenerator.ECCLevel)Math.Min(Math.Max(eccLevel, 0), 3);
        using (QRCodeGenerator generator = new QRCodeGenerator())
        using (QRCodeData data = generator.CreateQrCode(content ?? "", level))
        {
            int size = data.ModuleMatrix.Count - QRCODER_QUIET_ZONE * 2;
            bool[,] modules = new bool[size, size];
            for (int row = 0; row < size; row++)
            {
                var line = data.ModuleMatrix[row + QRCODER_QUIET_ZONE];
                for (int col = 0; col < size; col++)
                {
                    modules[row, col] = line[col + QRCODER_QUIET_ZONE];
                }
            }
            return modules;
        }
    }
}
