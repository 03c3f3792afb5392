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

        [Fact]
        public void PlansAreLoadedFromThePriceListAndCostedByMonthsAndUsers()
        {
            _server.Prices = "[" + string.Join(",", new[] { 9000, 100, 1000, 150, 1500 }.Select(vnd =>
                $"{{\"CostVND\":\"{vnd}\",\"CostUSD\":\"{vnd / 100}\",\"HSD\":\"31/12/2099\"}}")) + "]";

            AToolLicense.LoadLicensePrices();
            var plan = new LicenseTypeExtension("PROFESSIONAL", 1, AToolLicense.GoiBusThang.CostVND, " VND/Tháng", true);
            plan.GetCost(3, true, 2);

            Assert.Equal((9000.0, 90.0, new DateTime(2099, 12, 31)), (AToolLicense.GoiVinhVien.CostVND, AToolLicense.GoiVinhVien.CostUSD, AToolLicense.GoiVinhVien.HSD));
            Assert.Equal(("3", " VND/Người/Tháng", 900.0), (plan.Type, plan.Unit, plan.CostNumberQr));
        }

        [Fact]
        public void AnUnpaidPriceListLeavesNoPlanToBuy()
        {
            AToolLicense.GoiThang = null;

            AToolLicense.LoadLicensePrices();

            Assert.Null(AToolLicense.GoiThang);
        }

        [Theory]
        [InlineData("TRIAL", "1")]
        [InlineData("BASIC", "2")]
        [InlineData("OPERATION", "99")]
        public void APlanNameGivesItsLicenceTypeNumber(string plan, string type)
        {
            Assert.Equal(type, new LicenseTypeExtension(plan, 1, 100, "").Type);
        }
    }
}
