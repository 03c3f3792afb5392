using System;

namespace Ads;

public class LicenseInfo
{
    public LicenseInfo(CostInfo costInfo)
    {
        CostVND = Convert.ToDouble(costInfo.CostVND);
        CostUSD = Convert.ToDouble(costInfo.CostUSD);
        HSD = DateTimeUtils.ParseDate(costInfo.HSD);
    }

    public double CostVND { get; set; }

    public double CostUSD { get; set; }

    public DateTime HSD { get; set; }
}
