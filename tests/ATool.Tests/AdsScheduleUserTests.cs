using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Ads;
using AToolAccountService;
using Xunit;

namespace ATool.Tests
{
    /// <summary>Tool-usage schedule and theme upload against the account server stand-in, started here on 127.0.0.1.</summary>
    [Collection("Account server")]
    public class AdsScheduleUserTests : IDisposable
    {
        private readonly AccountServer _server = new AccountServer();

        public AdsScheduleUserTests() => Environment.SetEnvironmentVariable("ATOOL_SERVER", _server.Url);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATOOL_SERVER", null);
            _server.Dispose();
        }

        [Fact]
        public async Task EachAccountListsTheSumOfItsToolUsagesAndAnUnreadableUsageLeavesTheAccountOut()
        {
            _server.Accounts["an@example.com"] = new Account { Email = "an@example.com", NumberOfUsed = "Ads.AlignCmd;2025;3|Ads.TextCaseCmd;2025;4|" };
            _server.Accounts["bad@example.com"] = new Account { Email = "bad@example.com", NumberOfUsed = "Ads.AlignCmd;2025;x|" };
            _server.Accounts["binh@example.com"] = new Account { Email = "binh@example.com", NumberOfUsed = "Ads.AlignCmd;2024;5|" };
            var accounts = new[] { "an@example.com", "bad@example.com", "binh@example.com" }.Select(e => new AccountBusinessExtension(e, e == "an@example.com"));

            var viewModel = new ScheduleUserViewModel(new ObservableCollection<AccountBusinessExtension>(accounts));
            var clock = Stopwatch.StartNew();
            while (viewModel.AllAccountBusinessExtensions.Count < 2 && clock.Elapsed.TotalSeconds < 20) await Task.Delay(50);

            Assert.Equal(new[] { ("an@example.com", 7), ("binh@example.com", 5) },
                viewModel.AllAccountBusinessExtensions.Select(a => (a.Email, a.Count)));
            Assert.Equal("an@example.com", viewModel.SelectedAccountBusinessExtensions.Email);
        }

        [Theory]
        [InlineData("", 0)]
        [InlineData("Ads.AlignCmd;2025;3", 0)]
        [InlineData("Ads.AlignCmd;2025;3|Ads.TextCaseCmd;4|Ads.AlignCmd;2024;2", 5)]
        public void OnlyBarSeparatedEntriesOfThreePartsAreCounted(string usage, int sum)
        {
            Assert.Equal(sum, new ScheduleUserViewModel(new ObservableCollection<AccountBusinessExtension>()).SumUsageCount(usage));
        }

        [Fact]
        public void ACompanyThemeIsRegisteredAndReadBackAndAnUnknownCompanyHasNone()
        {
            Assert.Null(HttpBusinessLib.CheckBusinessThemeExtension("C9"));
            Assert.False(HttpBusinessLib.boolGetInfoFromSever);

            Assert.True(HttpBusinessLib.UpdateBusinessThemeExtension("C9", "Acme & Tools", "#FF5722", "7", true));
            var theme = HttpBusinessLib.CheckBusinessThemeExtension("C9");

            Assert.True(HttpBusinessLib.boolGetInfoFromSever);
            Assert.Equal(new[] { "C9", "Acme & Tools", "#FF5722", "7", "1" },
                new[] { theme.ID, theme.CompanyName, theme.Color, theme.CodeUpdate, theme.Active });
        }

        [Fact]
        public async Task TheThemeZipIsUploadedUnderTheCompanyId()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "vi.xml"), "<L><Text>Acme</Text></L>");
            var zip = folder + ".zip";
            ZipFile.CreateFromDirectory(folder, zip);

            Assert.True(await UploadServer.UploadFolder(zip, "C7"));
            Assert.False(await UploadServer.UploadFolder(zip + ".missing", "C8"));

            Assert.Equal(File.ReadAllBytes(zip), _server.Uploads["C7"]);
            Assert.Single(_server.Uploads);
        }

        /// <summary>The search's own filter: FilterAccounts hands it to WPF's CollectionViewSource, which Mono lacks,
        /// so the test takes the filter from the closure FilterAccounts builds.</summary>
        [Theory]
        [InlineData("AN@", true)]
        [InlineData("", true)]
        [InlineData("example", false)]
        public void SearchKeepsTheAccountsWhoseEmailStartsWithTheTextInAnyCase(string search, bool kept)
        {
            var closure = typeof(ScheduleUserViewModel).GetNestedTypes(BindingFlags.NonPublic).Single(t => t.GetField("textBoxSearch") != null);
            var filter = Activator.CreateInstance(closure);
            closure.GetField("textBoxSearch").SetValue(filter, search);
            var keeps = closure.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).Single(m => m.ReturnType == typeof(bool));

            Assert.Equal(kept, keeps.Invoke(filter, new object[] { new AccountBusinessExtension("an@example.com") }));
        }
    }
}
