using System;

namespace Ads
{
    /// <summary>
    /// Addresses of the ATool server. The base address is the environment variable ATOOL_SERVER,
    /// else this machine (http://127.0.0.1:5005).
    /// </summary>
    public static class HttpUrls
    {
        private static string Server
        {
            get
            {
                var server = Environment.GetEnvironmentVariable("ATOOL_SERVER");
                return (string.IsNullOrWhiteSpace(server) ? "http://127.0.0.1:5005" : server.Trim()).TrimEnd('/');
            }
        }

        /// <summary>Licence check: POST key, cmd; answers "1" for a valid licence.</summary>
        public static string License => Server + "/license/check";

        /// <summary>GET: the server's time.</summary>
        public static string ServerTime => Server + "/time";

        /// <summary>GET: the licence prices (JSON list of CostInfo).</summary>
        public static string PriceUrl => Server + "/license/prices";

        /// <summary>GET email, info (an InfoEnum name): that field of the account as text.</summary>
        public static string AccountInfo => Server + "/account/info";

        /// <summary>POST email, password, version: "Success", name and phone on three lines, else a SignInEnum name.</summary>
        public static string SignIn => Server + "/account/signin";

        /// <summary>POST name, email, phone, password: "Success", else a SignInEnum name.</summary>
        public static string SignUp => Server + "/account/signup";

        /// <summary>POST JSON ApiRequest: the bank-transfer (VietQR) request of a donation; answers an ApiResponse.</summary>
        public static string BankQr => Server + "/bank/qr";

        public static string CheckBusinessThemeExtension => Server + "/business/check";

        public static string UpdateBusinessThemeExtension => Server + "/business/update";

        public static string UpdateNewCompanyUi => Server + "/business/update-ui";

        public static string UploadBusinessThemeExtension => Server + "/business/upload";

        /// <summary>POST email: the business account of an e-mail (JSON of BusinessInfoExtension).</summary>
        public static string AccountEmailExisted => Server + "/account/email-existed";
    }
}
