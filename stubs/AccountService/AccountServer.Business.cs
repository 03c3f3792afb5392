// Business accounts on the account stand-in: the business an e-mail belongs to, and the upload of a business theme zip.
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
    }
}
