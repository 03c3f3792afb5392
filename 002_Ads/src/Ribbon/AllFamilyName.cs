namespace Ads
{
    /// <summary>The family and project files that Ads ships in Resources (blank placeholders here).</summary>
    public static class AllFamilyName
    {
        public const string DoorAssembly = "ADS_DoorAssembly.rfa";
        public const string DoorLegend = "ADS_DoorLegend.rvt";
    }
}
