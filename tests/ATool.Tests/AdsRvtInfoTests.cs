using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ads;
using Xunit;

namespace ATool.Tests
{
    /// <summary>The Revit file manager started from Revit (RvtInfoCmd), behind its licence check.</summary>
    [Collection("RvtInfo setting")]
    public class AdsRvtInfoTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "ATool.Tests", Guid.NewGuid().ToString("N"));
        private readonly string _folder;

        public AdsRvtInfoTests()
        {
            _folder = Path.Combine(_root, "files");
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_root, true);

        private RvtInfoViewModel ListFiles(params string[] paths)
        {
            var viewModel = new RvtInfoViewModel(new RevitDocument().CommandData);
            foreach (var path in paths) viewModel.GetInfoFromFiles(new FileInfo(path));
            return viewModel;
        }

        [Fact]
        public void ListsADroppedRevitFileOnceWithItsInfo()
        {
            var path = AToolRvtTests.WriteRevitFile(_folder, "House.rvt", "2024", Guid.NewGuid().ToString(), "Central");

            var row = Assert.Single(ListFiles(path, path).AllFileExtensions);

            Assert.Equal(("House.rvt", path, "2024", "Central"), (row.FileName, row.FilePath, row.RevitVersion, row.WorkSharing));
        }

        [Fact]
        public void AFileOpenInRevitIsReadFromACopy()
        {
            var path = AToolRvtTests.WriteRevitFile(_folder, "Open.rvt", "2025", Guid.NewGuid().ToString());
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var row = Assert.Single(ListFiles(path).AllFileExtensions);
                Assert.Equal(("Open.rvt", "2025"), (row.FileName, row.RevitVersion));
            }
        }

        [Fact]
        public void AFileThatIsNoRevitFileIsLeftOut()
        {
            var path = Path.Combine(_folder, "notes.rvt");
            File.WriteAllText(path, "not a compound file");

            Assert.Empty(ListFiles(path).AllFileExtensions);
        }

        [Fact]
        public void OnlyAnAutodeskFolderHoldingARevitIsSaved()
        {
            var autodesk = Path.Combine(_root, "Autodesk");
            Directory.CreateDirectory(Path.Combine(autodesk, "Revit 2024"));
            Directory.CreateDirectory(Path.Combine(autodesk, "Revit 2025"));
            try
            {
                Assert.True(new SettingInfoViewModel { Folder = autodesk, Revit = "Revit 2025" }.SaveInfo());
                Assert.False(new SettingInfoViewModel { Folder = _folder, Revit = "Revit 2025" }.SaveInfo());

                Assert.Equal(autodesk, new SettingInfoViewModel().Folder);
            }
            finally
            {
                File.Delete(SettingInfoViewModel.PathSetting);
            }
        }

        [Fact]
        public void NewNamesOfTheChosenFilesTakeThePrefixAndTheReplacement()
        {
            var rows = ListFiles(AToolRvtTests.WriteRevitFile(_folder, "House A.rvt", "2024", Guid.NewGuid().ToString()),
                AToolRvtTests.WriteRevitFile(_folder, "House B.rfa", "2024", Guid.NewGuid().ToString())).AllFileExtensions.ToList();
            var viewModel = new RenameInfoViewModel(rows) { Prefix = "P_", FindValue = "House", ReplaceValue = "Villa" };

            viewModel.UpdateNewNames();

            Assert.StartsWith("P_Villa A", viewModel.AllFilesToRename[0].NewName);
            Assert.StartsWith("P_Villa B", viewModel.AllFilesToRename[1].NewName);
        }
    }
}
