using System.Drawing;

namespace Ads;

/// <summary>Font metrics kept for measuring dimension text (StringUtils.GetCharWidthSum); moves dimension text off its line.</summary>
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

    /// <summary>
    /// Puts the text of each segment (or of the whole dimension) at offset + width from the dimension line, above
    /// or below it as read (the side towards the view's up, or its left for a vertical line).
    /// </summary>
    internal static void SetOffset(Autodesk.Revit.DB.Dimension dimension, double offset, double width,
        DimLineRelativePosition position)
    {
        var direction = ((Autodesk.Revit.DB.Line)dimension.Curve).Direction;
        if (direction.X < -1e-9 || (Math.Abs(direction.X) <= 1e-9 && direction.Y < 0)) direction = -direction;
        var viewDirection = dimension.View?.ViewDirection ?? Autodesk.Revit.DB.XYZ.BasisZ;
        var side = viewDirection.CrossProduct(direction).Normalize()
                   * ((offset + width) * (position == DimLineRelativePosition.Above ? 1 : -1));
        if (dimension.Segments.IsEmpty)
        {
            dimension.TextPosition = dimension.Origin + side;
            return;
        }
        foreach (Autodesk.Revit.DB.DimensionSegment segment in dimension.Segments)
        {
            segment.TextPosition = segment.Origin + side;
        }
    }
}
