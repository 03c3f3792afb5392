using System;
using System.IO;
using System.Linq;
using Ads;
using AToolAccountService;
using Xunit;

namespace ATool.Tests
{
    /// <summary>Account, sign-in and plans against the account server stand-in, started here on 127.0.0.1.</summary>
    [Collection("Account server")]
    public class AdsAccountTests : IDisposable
    {
        private readonly AccountServer _server = new AccountServer();
        private readonly string _signIn = File.Exists(AConstraint.PathSettingLogin) ? File.ReadAllText(AConstraint.PathSettingLogin) : null;

        public AdsAccountTests()
        {
            Environment.SetEnvironmentVariable("ATOOL_SERVER", _server.Url);
            _server.Accounts["an@example.com"] = new Account
            {
                Name = "An", Email = "an@example.com", Phone = "0901", Password = "pw",
                LicenseStatus = "BASIC", ExpirationDate = "31/12/2030", NumberOfUsed = "42"
            };
            File.Delete(AConstraint.PathSettingLogin);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATOOL_SERVER", null);
            _server.Dispose();
            if (_signIn == null) File.Delete(AConstraint.PathSettingLogin);
            else File.WriteAllText(AConstraint.PathSettingLogin, _signIn);
        }

        private static void SignInAs(string name, string email) =>
            new SettingRepository<SignInSetting>().SaveSetting(new SignInSetting { Name = name, Email = email, Phone = "0901" }, AConstraint.PathSettingLogin);

        [Fact]
        public void TheAccountWindowListsTheSignedInUserWithLicenceExpiryAndUsage()
        {
            SignInAs("An", "an@example.com");

            var rows = new AToolAccountViewModel().AccountInfos.Select(r => r.Value);

            Assert.Equal(new[] { "An", "an@example.com", "0901", "BASIC", "31/12/2030", "42" }, rows);
        }

        [Fact]
        public void NobodySignedInGivesNoAccountRows()
        {
            Assert.Empty(new AToolAccountViewModel().AccountInfos);
        }
    }
}
