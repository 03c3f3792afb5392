namespace Ads
{
    /// <summary>Language keys of the family hub (AToolLanguage, Languages/vi.xml).</summary>
    public static class Constant
    {
        public const string AMEP = "AMEP";
    }
}
