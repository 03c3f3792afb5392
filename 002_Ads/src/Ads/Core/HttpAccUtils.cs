using System;

namespace Ads
{
    /// <summary>Requests to the ATool account server (HttpUrls); a failed request answers "".</summary>
    public static class HttpAccUtils
    {
        /// <summary>One field of the account of this e-mail.</summary>
        public static string GetAccountInfo(string email, InfoEnum info)
        {
            return HttpUtils.SendRequest(HttpUrls.AccountInfo + "?email=" + Uri.EscapeDataString(email ?? "") + "&info=" + info, "", 10);
        }
    }
}
