/*
 * Carries one price entry as raw strings; LicenseInfo converts them into numbers and a date.
 */
namespace Ads;

public class CostInfo
{
    public string CostVND { get; set; }

    public string CostUSD { get; set; }

    public string HSD { get; set; }
}
