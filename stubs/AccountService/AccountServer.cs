// Stand-in for the ATool account / sign-in / billing server: a plain in-memory HTTP server on 127.0.0.1.
// Ads reaches it through HttpUrls (ATOOL_SERVER). The licence check is not answered (it refuses);
// the price list is empty (unpaid) unless the caller sets Prices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace AToolAccountService
{
    public class Account
    {
        public string Name, Email, Phone, Password;
        public string LicenseStatus = "TRIAL", ExpirationDate = "", NumberOfUsed = "0";
    }

    public partial class AccountServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>The accounts by e-mail.</summary>
        public Dictionary<string, Account> Accounts { get; } = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The answer of /license/prices (a JSON list of CostInfo); "[]" = nothing to buy.</summary>
        public string Prices { get; set; } = "[]";

        public string Url { get; }

        /// <param name="port">0: a free port.</param>
        public AccountServer(int port = 0)
        {
            if (port == 0)
            {
                var socket = new TcpListener(IPAddress.Loopback, 0);
                socket.Start();
                port = ((IPEndPoint)socket.LocalEndpoint).Port;
                socket.Stop();
            }
            Url = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                var raw = new MemoryStream();
                context.Request.InputStream.CopyTo(raw);
                var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(raw.ToArray()));
                form.Add(HttpUtility.ParseQueryString(context.Request.Url.Query));
                var fields = form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form[k]);
                var path = context.Request.Url.AbsolutePath;
                var answer = Answer(path, fields)
                             ?? BusinessAnswer(path, fields, context.Request.ContentType, raw.ToArray())
                             ?? BankQrAnswer(path, raw.ToArray());
                var bytes = ThemeDownload(path) ?? (answer == null ? null : Encoding.UTF8.GetBytes(answer));
                context.Response.StatusCode = bytes == null ? 404 : 200;
                if (answer != null && answer.StartsWith("{")) context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes ?? new byte[0], 0, bytes?.Length ?? 0);
                context.Response.Close();
            }
        }

        private string Answer(string path, Dictionary<string, string> form)
        {
            form.TryGetValue("email", out var email);
            Accounts.TryGetValue(email ?? "", out var account);
            switch (path)
            {
                case "/account/signin":
                    if (account == null) return "AccNotExisted";
                    if (account.Password != form["password"]) return "UnValidPassword";
                    return $"Success\n{account.Name}\n{account.Phone}";
                case "/account/signup":
                    if (account != null) return "Error";
                    Accounts[email] = new Account
                    {
                        Email = email, Name = form["name"], Phone = form["phone"], Password = form["password"]
                    };
                    return "Success";
                case "/account/info":
                    if (account == null) return "";
                    var field = typeof(Account).GetField(form["info"] ?? "");
                    return field?.GetValue(account) as string ?? "";
                case "/license/prices":
                    return Prices;
                default:
                    return null;
            }
        }

        public void Dispose() => _listener.Close();

        /// <summary>Runs the stand-in on http://127.0.0.1:5005 (Ads's default server) until Enter.</summary>
        public static void Main()
        {
            using (var server = new AccountServer(5005))
            {
                Console.WriteLine("ATool account stand-in on " + server.Url + "; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
