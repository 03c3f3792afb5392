using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Ads;
using AToolAccountService;
using Xunit;

namespace ATool.Tests
{
    [Collection("Account server")]
    public class AdsBusinessThemeTests : IDisposable
    {
        private readonly AccountServer _server = new AccountServer();

        public AdsBusinessThemeTests()
        {
            Environment.SetEnvironmentVariable("ATOOL_SERVER", _server.Url);
            LoadTheme.BusinessCustomSolvoroTools = _server.Url + "/business/theme/";
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATOOL_SERVER", null);
            _server.Dispose();
        }

        private static string Png(string folder, string name, int size, Color color)
        {
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(size, size))
            {
                using (var g = Graphics.FromImage(bitmap)) g.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>The steps of SettingBusinessThemeViewModel.SaveToServerAndLocalSetting (its window is WPF), then what
        /// LoadTheme.CheckCustomTheme does once its internet, sign-in and licence checks have passed.</summary>
        [Fact]
        public async Task ASavedThemeIsZippedUploadedAndDownloadedWithItsNameColourAndLogos()
        {
            _server.Businesses.Add(new Business { ID = "C9", EmailAdmin = "an@example.com", DateExpired = "31/12/2099",
                Emails = { "an@example.com", "binh@example.com", "chi@example.com", "dung@example.com" } });
            var business = BusinessCustomLib._consBusinessPath;
            if (Directory.Exists(business)) Directory.Delete(business, true);
            var source = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "vi.xml"), "<L><Text>ATool - Căn chỉnh</Text></L>");
            File.WriteAllText(Path.Combine(source, AText.c058), "<L><Text>ATool</Text></L>");
            var logo = Png(source, "logo.png", 64, Color.Green);
            var server = Path.Combine(business, "Server");

            var info = HttpAccUtils.EmailExisted("binh@example.com");
            Assert.Equal(4, info.AllEmails.Count);
            BusinessCustomLib.CopyAndReplaceToolName(source, server, "Acme");
            LogoChangeLib.ChangeManyLogo(logo, logo, logo);
            var zip = CompressLib.CompressBusinessFolderInResources();
            using (var archive = ZipFile.OpenRead(zip))
            {
                var names = archive.Entries.Select(e => e.FullName.Replace('\\', '/')).ToList();
                Assert.Contains("Server/" + AText.c076, names);
                Assert.Contains("Languages/vi.xml", names);
                Assert.DoesNotContain("Languages/" + AText.c058, names);
            }
            Assert.False(Directory.Exists(server));
            Assert.True(await UploadServer.UploadFolder(zip, info.ID));
            Assert.True(HttpBusinessLib.UpdateBusinessThemeExtension(info.ID, "Acme", "#FF5722", "7", true));

            LoadTheme.InfoFromServer = HttpBusinessLib.CheckBusinessThemeExtension(info.ID);
            Assert.True(LoadTheme.DownloadThemeData());
            Assert.True(LoadTheme.ExportCustomTheme());

            var folder = LoadTheme.CustomCustomerThemeFolder;
            Assert.True(LoadTheme.IsCustomThemeValid(folder));
            Assert.Equal(("Acme", "#FF5722"), (LoadTheme.InfoFromServer.CompanyName, LoadTheme.InfoFromServer.Color));
            Assert.Contains("Acme - Căn chỉnh", File.ReadAllText(Path.Combine(folder, "Languages", "vi.xml")));
            using (var small = Image.FromFile(Path.Combine(folder, "Server", AText.c073)))
            using (var panel = Image.FromFile(Path.Combine(folder, "Server", AText.c076)))
                Assert.Equal((16, 200), (small.Width, panel.Height));
        }

        [Fact]
        public void ABusinessInDateAndAnExpiredOneGetDifferentStatuses()
        {
            _server.Businesses.Add(new Business { ID = "C8", EmailAdmin = "old@example.com", DateExpired = "31/12/2020" });
            _server.Businesses.Add(new Business { ID = "C6", EmailAdmin = "new@example.com", DateExpired = "31/12/2099" });

            var expired = HttpAccUtils.EmailExisted("old@example.com").Status;
            var inDate = HttpAccUtils.EmailExisted("new@example.com").Status;
            Assert.False(string.IsNullOrEmpty(expired) || string.IsNullOrEmpty(inDate));
            Assert.NotEqual(inDate, expired);
        }

        [Theory]
        [InlineData("#1a2B3c", true)]
        [InlineData("1A2B3C", true)]
        [InlineData("#12345", false)]
        [InlineData("red", false)]
        public void OnlyASixDigitHexColourIsAccepted(string colour, bool accepted)
        {
            Assert.Equal(accepted, colour.IsHexColor());
        }

        [Fact]
        public void ADownloadedThemeIsExtractedAndMissingImagesAreTakenFromTheDefaultOnes()
        {
            var folder = LoadTheme.CustomCustomerThemeFolder;
            var packed = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(packed, "Server")).FullName, "a.png"), "company");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(packed, "Languages")).FullName, "vi.xml"), "<x/>");
            var zip = packed + ".zip";
            ZipFile.CreateFromDirectory(packed, zip);
            _server.Uploads["C7"] = File.ReadAllBytes(zip);
            LoadTheme.InfoFromServer = new BusinessThemeExtension { ID = "C7" };
            Directory.CreateDirectory(Path.GetDirectoryName(folder));
            var defaults = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(defaults);
            File.WriteAllText(Path.Combine(defaults, "a.png"), "default");
            File.WriteAllText(Path.Combine(defaults, "b.png"), "default");

            Assert.True(LoadTheme.DownloadThemeData());
            Assert.True(LoadTheme.ExportCustomTheme());
            Assert.True(LoadTheme.IsCustomThemeValid(folder));
            Assert.True(LoadTheme.SyncFolders(Path.Combine(folder, "Server"), defaults));

            Assert.Equal("company", File.ReadAllText(Path.Combine(folder, "Server", "a.png")));
            Assert.Equal("default", File.ReadAllText(Path.Combine(folder, "Server", "b.png")));
            Assert.False(LoadTheme.ExportCustomTheme());
        }
    }
}
