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
            Assert.Equal(("Mở lai", "#35849e"), (row.IsOpenString, row.Color));
        }

        [Fact]
        public void AFileOpenInRevitIsReadFromACopyAndShownOpenUntilReloaded()
        {
            var path = AToolRvtTests.WriteRevitFile(_folder, "Open.rvt", "2025", Guid.NewGuid().ToString());
            RvtInfoViewModel viewModel;
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                viewModel = ListFiles(path);
                Assert.Equal(("Hủ thồ", "#E0830B"), (viewModel.AllFileExtensions[0].IsOpenString, viewModel.AllFileExtensions[0].Color));
            }

            viewModel.ReloadListInFolder();

            Assert.Equal("Mở lai", viewModel.AllFileExtensions[0].IsOpenString);
        }

        [Fact]
        public void AFileThatIsNoRevitFileIsLeftOut()
        {
            var path = Path.Combine(_folder, "notes.rvt");
            File.WriteAllText(path, "not a compound file");

            Assert.Empty(ListFiles(path).AllFileExtensions);
        }

        [Fact]
        public void SavedAutodeskFolderGivesEachFileItsRevitButtons()
        {
            var autodesk = Path.Combine(_root, "Autodesk");
            Directory.CreateDirectory(Path.Combine(autodesk, "Revit 2024"));
            Directory.CreateDirectory(Path.Combine(autodesk, "Revit 2025"));
            try
            {
                Assert.True(new SettingInfoViewModel { Folder = autodesk, Revit = "Revit 2025" }.SaveInfo());
                Assert.False(new SettingInfoViewModel { Folder = _folder, Revit = "Revit 2025" }.SaveInfo());

                var row = ListFiles(AToolRvtTests.WriteRevitFile(_folder, "A.rvt", "2025", Guid.NewGuid().ToString())).AllFileExtensions[0];

                Assert.Equal(autodesk, new SettingInfoViewModel().Folder);
                Assert.Equal(new[] { "Revit 2024", "Revit 2025" }, row.RevitVersions.Select(v => v.Name).OrderBy(n => n));
                Assert.Equal(new[] { false, true }, row.RevitVersions.OrderBy(v => v.Name).Select(v => v.IsEnable));
            }
            finally
            {
                File.Delete(SettingInfoViewModel.PathSetting);
            }
        }

        [Fact]
        public void RenamesTheChosenFilesAndHandsBackTheirRows()
        {
            var rows = ListFiles(AToolRvtTests.WriteRevitFile(_folder, "House A.rvt", "2024", Guid.NewGuid().ToString()),
                AToolRvtTests.WriteRevitFile(_folder, "House B.rfa", "2024", Guid.NewGuid().ToString())).AllFileExtensions.ToList();
            var viewModel = new RenameInfoViewModel(rows) { Prefix = "P_", FindValue = "House", ReplaceValue = "Villa" };

            viewModel.UpdateNewNames();
            viewModel.Save();

            Assert.Equal(new[] { "P_Villa A.rvt", "P_Villa B.rfa" }, viewModel.AllFilesRenamed.Select(r => r.FileName));
            Assert.Equal(rows.Select(r => r.DocId), viewModel.AllFilesRenamed.Select(r => r.DocId));
            Assert.False(File.Exists(rows[0].FilePath));
            Assert.True(File.Exists(Path.Combine(_folder, "P_Villa A.rvt")));
        }
    }
}
