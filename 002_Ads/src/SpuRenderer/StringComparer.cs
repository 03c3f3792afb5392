namespace Ads
{
    /// <summary>Names equal whatever their case (SimpleUtils.GetMaterialNames lists each material name once).</summary>
    public class StringComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y) => string.Equals(x, y, System.StringComparison.OrdinalIgnoreCase);

        public int GetHashCode(string obj) => obj?.ToUpperInvariant().GetHashCode() ?? 0;
    }
}
