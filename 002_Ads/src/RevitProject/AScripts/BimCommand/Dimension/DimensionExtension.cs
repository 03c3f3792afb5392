using Autodesk.Revit.DB;

namespace Ads
{
    public static class DimensionExtension
    {
        /// <summary>Turns the text of each segment (or of the dimension) to the other side of the dimension line.</summary>
        public static void RotateDimension(this Dimension dimension)
        {
            var line = (Line)dimension.Curve;
            XYZ Mirror(XYZ text, XYZ origin)
            {
                var off = text - origin;
                return origin + off - 2 * (off - line.Direction * off.DotProduct(line.Direction));
            }
            if (dimension.Segments.IsEmpty)
            {
                dimension.TextPosition = Mirror(dimension.TextPosition, dimension.Origin);
                return;
            }
            foreach (DimensionSegment segment in dimension.Segments)
            {
                segment.TextPosition = Mirror(segment.TextPosition, segment.Origin);
            }
        }

        /// <summary>
        /// The references of the dimension without those closing a zero-length segment; false when it has none
        /// (or is a single value).
        /// </summary>
        public static bool TryRemoveZeroes(this Dimension dimension, out ReferenceArray references)
        {
            references = new ReferenceArray();
            if (dimension.Segments.IsEmpty) return false;
            references.Append(dimension.References.get_Item(0));
            var removed = false;
            for (var i = 0; i < dimension.NumberOfSegments; i++)
            {
                var value = dimension.Segments.get_Item(i).Value;
                if (value.HasValue && Math.Abs(value.Value) < 0.0001) removed = true;
                else references.Append(dimension.References.get_Item(i + 1));
            }
            return removed;
        }
    }
}
