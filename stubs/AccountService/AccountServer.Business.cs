// Business accounts on the account stand-in: the business an e-mail belongs to, the company themes registered and
// read back, and the upload of a business theme zip and its download.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace AToolAccountService
{
    public class Business
    {
        public string ID, EmailAdmin, UserCount = "0/10", DateExpired = "";
        public List<string> Emails = new List<string>();
    }

    public partial class AccountServer
    {
        public List<Business> Businesses { get; } = new List<Business>();

        /// <summary>The registered company themes (/business/update, /business/update-ui) by company id.</summary>
        public Dictionary<string, Dictionary<string, string>> Themes { get; } = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>What /business/check answers for a company with no theme.</summary>
        public string NoTheme { get; set; } = "#1E88E5";

        /// <summary>The uploaded theme zips (/business/upload) by company id.</summary>
        public Dictionary<string, byte[]> Uploads { get; } = new Dictionary<string, byte[]>();

        private string BusinessAnswer(string path, Dictionary<string, string> form, string contentType, byte[] body)
        {
            switch (path)
            {
                case "/account/email-existed":
                    form.TryGetValue("email", out var email);
                    var business = Businesses.FirstOrDefault(b => b.EmailAdmin == email || b.Emails.Contains(email));
                    if (business == null) return "";
                    string Json(string s) => HttpUtility.JavaScriptStringEncode(s ?? "", true);
                    return $"{{\"ID\":{Json(business.ID)},\"EmailAdmin\":{Json(business.EmailAdmin)},\"UserCount\":{Json(business.UserCount)}," +
                           $"\"DateExpired\":{Json(business.DateExpired)},\"AllUsers\":{Json(string.Join("|", business.Emails))}," +
                           $"\"AllEmails\":[{string.Join(",", business.Emails.Select(Json))}],\"IsExisted\":true}}";
                case "/business/check":
                    form.TryGetValue("id", out var companyId);
                    if (!Themes.TryGetValue(companyId ?? "", out var theme)) return NoTheme;
                    return "{" + string.Join(",", theme.Select(t => $"{HttpUtility.JavaScriptStringEncode(t.Key, true)}:{HttpUtility.JavaScriptStringEncode(t.Value, true)}")) + "}";
                case "/business/update":
                case "/business/update-ui":
                    if (!form.TryGetValue("id", out var themeId) || string.IsNullOrEmpty(themeId)) return "0";
                    form.TryGetValue("companyName", out var name);
                    form.TryGetValue("color", out var color);
                    form.TryGetValue("codeUpdate", out var code);
                    form.TryGetValue("active", out var active);
                    Themes[themeId] = new Dictionary<string, string>
                        { ["ID"] = themeId, ["CompanyName"] = name, ["Color"] = color, ["CodeUpdate"] = code, ["Active"] = active };
                    return "1";
                case "/business/upload":
                    // multipart/form-data: the field IdCompany and the file zip_file
                    var boundary = "--" + Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
                    var latin1 = Encoding.GetEncoding("ISO-8859-1");
                    var parts = latin1.GetString(body).Split(new[] { boundary }, StringSplitOptions.None)
                        .Select(p => p.Split(new[] { "\r\n\r\n" }, 2, StringSplitOptions.None)).Where(p => p.Length == 2)
                        .ToDictionary(p => Regex.Match(p[0], "name=\"?([^\";\r\n]+)").Groups[1].Value, p => p[1].Substring(0, p[1].Length - 2));
                    if (!parts.TryGetValue("IdCompany", out var id) || !parts.TryGetValue("zip_file", out var zip)) return null;
                    Uploads[id] = latin1.GetBytes(zip);
                    return "Thành công.";
                default:
                    return null;
            }
        }

        /// <summary>GET /business/theme/{company id}/{file}: the company's uploaded theme zip (LoadTheme.DownloadThemeData).</summary>
        private byte[] ThemeDownload(string path)
        {
            var parts = path.Split('/');
            return parts.Length == 5 && path.StartsWith("/business/theme/") && Uploads.TryGetValue(parts[3], out var zip) ? zip : null;
        }
    }
}
