/*
 * Holds a single license type string, initialised from an encoded literal.
 */
using System;
using System.Text;

namespace Ads;

public class LicenseTypeSetting
{
    public string LicenseType { get; set; } = Encoding.UTF8.GetString(Convert.FromBase64String(""));
}
