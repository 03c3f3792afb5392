namespace Ads
{
    /// <summary>A company's theme as the server keeps it (JSON of /business/check).</summary>
    public class BusinessThemeExtension
    {
        public string ID { get; set; }
        public string CompanyName { get; set; }
        public string Color { get; set; }
        public string CodeUpdate { get; set; }
        /// <summary>"1" when the company's custom theme is switched on.</summary>
        public string Active { get; set; }
    }
}
