using System;
using System.Text;

namespace Ads
{
    public static class EncodeHelper
    {
        /// <summary>The UTF-8 text held by a Base64 string; a string that is not Base64 is given back as it is.</summary>
        public static string Base64DecryptFromString(string base64)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? ""));
            }
            catch (FormatException)
            {
                return base64;
            }
        }
    }
}
