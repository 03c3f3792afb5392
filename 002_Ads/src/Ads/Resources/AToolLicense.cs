/*
 * Holds five license price tiers as shared static state and fills them from a price list fetched
 * over HTTP. LoadLicensePrices must run before the properties are read, because until then they
 * are null. The fetched JSON list is mapped by position. Any failure on the way falls back to five
 * built-in CostInfo values, each turned into a LicenseInfo in the same way.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Linq;

namespace Ads;

public static class AToolLicense
{
    public static LicenseInfo GoiThang { get; set; }

    public static LicenseInfo GoiBusThang { get; set; }

    public static LicenseInfo GoiNam { get; set; }

    public static LicenseInfo GoiBusNam { get; set; }

    public static LicenseInfo GoiVinhVien { get; set; }

    /// <summary>
    /// Positions matter: entry 0 becomes GoiVinhVien, 1 GoiThang, 2 GoiNam, 3 GoiBusThang and 4
    /// GoiBusNam, so the server list must keep that order.
    /// </summary>
    internal static void LoadLicensePrices()
    {
        try
        {
            // The value 15 and the encoded second argument are passed to HttpUtils.SendRequest
            // unchanged.
            string input = HttpUtils.SendRequest(HttpUrls.PriceUrl, Encoding.UTF8.GetString(Convert.FromBase64String("")), 15);
            List<CostInfo> list = JsonSerializer.Deserialize<List<CostInfo>>(input);
            // An empty list skips assignment and leaves the properties as they were. A list with
            // one to four entries throws on the missing index, and the catch then overwrites all
            // five tiers, including any already set.
            if (list.Any())
            {
                GoiVinhVien = new LicenseInfo(list[0]);
                GoiThang = new LicenseInfo(list[1]);
                GoiNam = new LicenseInfo(list[2]);
                GoiBusThang = new LicenseInfo(list[3]);
                GoiBusNam = new LicenseInfo(list[4]);
            }
        }
        catch (Exception)
        {
            // Any exception ends up here and replaces all five tiers with the built-in values.
            // That covers the request, the JSON parse, a null list, a short list or a non-numeric
            // price in LicenseInfo.
            GoiVinhVien = new LicenseInfo(new CostInfo
            {
                CostVND = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                CostUSD = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                HSD = Encoding.UTF8.GetString(Convert.FromBase64String(""))
            });
            GoiThang = new LicenseInfo(new CostInfo
            {
                CostVND = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                CostUSD = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                HSD = Encoding.UTF8.GetString(Convert.FromBase64String(""))
            });
            GoiNam = new LicenseInfo(new CostInfo
            {
                CostVND = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                CostUSD = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                HSD = Encoding.UTF8.GetString(Convert.FromBase64String(""))
            });
            GoiBusThang = new LicenseInfo(new CostInfo
            {
                CostVND = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                CostUSD = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                HSD = Encoding.UTF8.GetString(Convert.FromBase64String(""))
            });
            GoiBusNam = new LicenseInfo(new CostInfo
            {
                CostVND = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                CostUSD = Encoding.UTF8.GetString(Convert.FromBase64String("")),
                HSD = Encoding.UTF8.GetString(Convert.FromBase64String(""))
            });
        }
    }
}
