using System.IO;
using Ads;
using Autodesk.Revit.UI;
using Xunit;

namespace ATool.Tests
{
    public class AdsColorTabTests
    {
        private static string UseTempSettingFolder()
        {
            ColorTabSettingLib.settingFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "ColorTab");
            return ColorTabSettingLib.settingFilePath = Path.Combine(ColorTabSettingLib.settingFolder, "ColorTab.setting");
        }

        [Fact]
        public void ColouringSwitchedOnIsSavedAndReadAgainWhenRevitStarts()
        {
            var path = UseTempSettingFolder();
            ColorTabSettingLib.SaveAppSettingReturnComplete(true);
            ColorTabFilesUtils.IsTabActive = false;

            var result = new AToolApp().OnStartup(new UIControlledApplication());

            Assert.Equal(Result.Succeeded, result);
            Assert.True(ColorTabFilesUtils.IsTabActive);
            Assert.Contains("\"ColorTabStatus\": true", File.ReadAllText(path));
        }

        [Fact]
        public void ClickSwitchesWhatTheSettingFileHoldsAndSavesIt()
        {
            var path = UseTempSettingFolder();
            ColorTabSettingLib.SaveAppSettingReturnComplete(true);
            ColorTabFilesUtils.IsTabActive = false;

            ColorTabSettingLib.ToggleColorTabSetting();
            Assert.False(ColorTabFilesUtils.IsTabActive);
            Assert.Contains("\"ColorTabStatus\": false", File.ReadAllText(path));

            ColorTabSettingLib.ToggleColorTabSetting();
            Assert.True(ColorTabFilesUtils.IsTabActive);
            Assert.Contains("\"ColorTabStatus\": true", File.ReadAllText(path));
        }

        [Fact]
        public void WithoutASettingFileColouringIsOffAndTheFileIsWritten()
        {
            var path = UseTempSettingFolder();
            ColorTabFilesUtils.IsTabActive = true;

            ColorTabSettingLib.GetAppSetting();

            Assert.False(ColorTabFilesUtils.IsTabActive);
            Assert.Contains("\"ColorTabStatus\": false", File.ReadAllText(path));
        }
    }
}
