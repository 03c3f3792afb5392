using System.Drawing;

namespace Ads;

/// <summary>Font metrics kept for measuring dimension text (StringUtils.GetCharWidthSum).</summary>
public static class OffsetService
{
    internal static Dictionary<string, Font> allFontDatas = new();
    internal static Dictionary<string, Dictionary<char, float>> allCharWidthDatas = new();

    internal static Font CreateFont(string fontName) => StringUtils.CreateFont(fontName);

    /// <summary>Width of the text drawn in the font, in pixels.</summary>
    internal static float MeasureDisplayString(string text, Font font)
    {
        using (var bitmap = new Bitmap(1, 1))
        using (var graphics = Graphics.FromImage(bitmap))
        {
            return graphics.MeasureString(text, font).Width;
        }
    }
}
