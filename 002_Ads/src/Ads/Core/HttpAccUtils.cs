using System;
using Newtonsoft.Json;

namespace Ads
{
    /// <summary>Queries of the account service (HttpUrls); a failed query answers null or "".</summary>
    public static class HttpAccUtils
    {
        /// <summary>The business account the e-mail belongs to (built by its full constructor, which sets its
        /// status and counts); null when the service does not answer.</summary>
        public static BusinessInfoExtension EmailExisted(string email)
        {
            var answer = HttpUtils.HttpPost(HttpUrls.AccountEmailExisted, "email=" + Uri.EscapeDataString(email ?? ""), 15);
            if (string.IsNullOrEmpty(answer)) return null;
            try
            {
                var info = JsonConvert.DeserializeObject<BusinessInfoExtension>(answer);
                return info == null || !info.IsExisted ? info : new BusinessInfoExtension(info.EmailAdmin, info.UserCount, info.DateExpired, info.AllUsers, info.ID);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>One field of the account of this e-mail.</summary>
        public static string GetAccountInfo(string email, InfoEnum info)
        {
            return HttpUtils.SendRequest(HttpUrls.AccountInfo + "?email=" + Uri.EscapeDataString(email ?? "") + "&info=" + info, "", 10);
        }
    }
}
