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

        [Fact]
        public void SigningInSavesTheUserTheServerKnows()
        {
            var result = new SignInSignUpViewModel("2025") { Email = "an@example.com", Password = "pw" }.SignIn();

            Assert.Equal(SignInEnum.Success, result);
            var saved = AConstraint.GetSignInSetting();
            Assert.Equal(("An", "an@example.com", "0901"), (saved.Name, saved.Email, saved.Phone));
        }

        [Theory]
        [InlineData("an@example.com", "wrong", SignInEnum.UnValidPassword)]
        [InlineData("nobody@example.com", "pw", SignInEnum.AccNotExisted)]
        public void ARefusedSignInSavesNobody(string email, string password, SignInEnum expected)
        {
            Assert.Equal(expected, new SignInSignUpViewModel("2025") { Email = email, Password = password }.SignIn());
            Assert.False(AConstraint.IsSignedIn());
        }

        [Fact]
        public void SigningUpCreatesTheAccountAndSignsIn()
        {
            var viewModel = new SignInSignUpViewModel("2025") { Name = "Binh", Email = "binh@example.com", Phone = "0902", Password = "x" };

            Assert.Equal(SignInEnum.Success, viewModel.SignUp());
            Assert.Equal("Binh", _server.Accounts["binh@example.com"].Name);
            Assert.Equal("binh@example.com", AConstraint.GetSignInSetting().Email);
        }
    }
}
