using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Ads;
using Xunit;

namespace ATool.Tests
{
    public class AdsBusinessThemeTests
    {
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

        [Fact]
        public void TextsTakeTheToolNameLogosAreResizedAndTheThemeFolderIsZipped()
        {
            var business = BusinessCustomLib._consBusinessPath;
            if (Directory.Exists(business)) Directory.Delete(business, true);
            var source = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "vi.xml"), "<L><Text>ATool - Căn chỉnh</Text></L>");
            File.WriteAllText(Path.Combine(source, AText.c058), "<L><Text>ATool</Text></L>");
            var logo = Png(source, "logo.png", 64, Color.Green);
            var server = Path.Combine(business, "Server");

            BusinessCustomLib.CopyAndReplaceToolName(source, server, "Acme");
            LogoChangeLib.ChangeManyLogo(logo, logo, logo);
            var zip = CompressLib.CompressBusinessFolderInResources();

            var logos = Path.Combine(business, AText.c064, AText.c072);
            using (var small = Image.FromFile(Path.Combine(logos, AText.c073)))
            using (var panel = Image.FromFile(Path.Combine(logos, AText.c076)))
            {
                Assert.Equal(16, small.Width);
                Assert.Equal(200, panel.Height);
            }
            using (var archive = ZipFile.OpenRead(zip))
            {
                var names = archive.Entries.Select(e => e.FullName.Replace('\\', '/')).ToList();
                Assert.Contains("Languages/vi.xml", names);
                Assert.DoesNotContain("Languages/" + AText.c058, names);
                using (var reader = new StreamReader(archive.Entries.First(e => e.Name == "vi.xml").Open()))
                    Assert.Contains("Acme - Căn chỉnh", reader.ReadToEnd());
            }
            Assert.False(Directory.Exists(server));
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
            var download = folder + "`KonewBusinessTheme";
            var packed = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(packed, "Server")).FullName, "a.png"), "company");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(packed, "Languages")).FullName, "vi.xml"), "<x/>");
            Directory.CreateDirectory(Path.GetDirectoryName(download));
            if (File.Exists(download)) File.Delete(download);
            ZipFile.CreateFromDirectory(packed, download);
            var defaults = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(defaults);
            File.WriteAllText(Path.Combine(defaults, "a.png"), "default");
            File.WriteAllText(Path.Combine(defaults, "b.png"), "default");

            Assert.True(LoadTheme.ExportCustomTheme());
            Assert.True(LoadTheme.IsCustomThemeValid(folder));
            Assert.True(LoadTheme.SyncFolders(Path.Combine(folder, "Server"), defaults));

            Assert.Equal("company", File.ReadAllText(Path.Combine(folder, "Server", "a.png")));
            Assert.Equal("default", File.ReadAllText(Path.Combine(folder, "Server", "b.png")));
            Assert.False(File.Exists(download));
            Assert.False(LoadTheme.ExportCustomTheme());
        }
    }
}
