using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using OpenMcdf;
using TELRANOR;
using Xunit;

namespace ATool.Tests
{
    [Collection("RvtInfo setting")]
    public class AToolRvtTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ATool.Tests", Guid.NewGuid().ToString("N"));

        public AToolRvtTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>A compound file with a BasicFileInfo stream laid out as Revit writes it (binary head, UTF-16 lines).</summary>
        internal static string WriteRevitFile(string folder, string name, string version, string guid, string worksharing = "Not enabled")
        {
            var path = Path.Combine(folder, name);
            var text = $"Worksharing: {worksharing}\r\nUsername: \r\nFormat: {version}\r\nBuild: 20230308_1635(x64)\r\n"
                       + $"Last Save Path: C:\\Other\\{name}\r\nUnique Document GUID: {guid}\r\n";
            var bytes = new byte[] { 4, 0, 0, 0, 1 }.Concat(Encoding.Unicode.GetBytes(text)).ToArray();
            using (var root = RootStorage.Create(path))
            using (var stream = root.CreateStream("BasicFileInfo"))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            return path;
        }

        private static RevitExeExtension Exe(int year) => new RevitExeExtension { Name = "Revit " + year, PathExe = $"C:\\Revit {year}\\Revit.exe" };

        [Fact]
        public void ListsRevitFileWithVersionWorksharingAndSize()
        {
            var guid = "6f1c2a8e-2b7d-4f4e-9f1a-0c3b5d7e9a11";
            var path = WriteRevitFile(_folder, "House.rvt", "2024", guid, "Central");

            var file = Revit.GetRevitFileInfo(path);
            var versions = new ObservableCollection<DataEntity>(new[] { Exe(2023), Exe(2024) }
                .Select(r => new DataEntity(r, file.Version, file.FullPath)));
            var row = new RvtInfoExtension(file.Guid, file.FilenameExt, file.FullPath, file.Version, file.Worksharing, false, versions);

            Assert.Equal(guid, row.DocId);
            Assert.Equal("House.rvt", row.FileName);
            Assert.Equal(path, row.FilePath);
            Assert.Equal(_folder, row.FolderPath);
            Assert.Equal("2024", row.RevitVersion);
            Assert.Equal("Central", row.WorkSharing);
            Assert.Equal((new FileInfo(path).Length / 1048576.0).ToString("0.00") + " Mb", row.Size);
            Assert.Equal("CloseCircle", row.Icon);
            Assert.Equal(new[] { false, true }, row.RevitVersions.Select(v => v.IsEnable));
        }

        [Fact]
        public void AFileThatIsNoRevitFileThrows()
        {
            var text = Path.Combine(_folder, "notes.rvt");
            File.WriteAllText(text, "not a compound file");
            Assert.ThrowsAny<Exception>(() => Revit.GetRevitFileInfo(text));

            var other = Path.Combine(_folder, "other.rvt");
            using (var root = RootStorage.Create(other)) root.CreateStream("Contents").Write(new byte[] { 1, 2 }, 0, 2);
            Assert.ThrowsAny<Exception>(() => Revit.GetRevitFileInfo(other));
        }

        [Theory]
        [InlineData(2022, false, "#EBEBEB", false)]
        [InlineData(2024, false, "#ffc900", true)]
        [InlineData(2025, false, "#EBEBEB", true)]
        [InlineData(2025, true, "#EBEBEB", false)]
        public void VersionButtonIsEnabledAndColouredByVersion(int installed, bool fileIsOpen, string background, bool enabled)
        {
            var entity = new DataEntity(Exe(installed), "2024", "A.rvt", fileIsOpen);

            Assert.Equal(background, entity.BackGround);
            Assert.Equal(enabled, entity.IsEnable);
        }

        [Fact]
        public void ReloadSeesAFileHeldOpenAsLocked()
        {
            var path = WriteRevitFile(_folder, "Open.rvt", "2024", Guid.NewGuid().ToString());

            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.True(RvtInfoLib.IsFileLocked(path));
            }
            Assert.False(RvtInfoLib.IsFileLocked(path));
        }

        private RvtInfoExtension Row(string name)
        {
            var file = Revit.GetRevitFileInfo(WriteRevitFile(_folder, name, "2024", Guid.NewGuid().ToString()));
            return new RvtInfoExtension(file.Guid, file.FilenameExt, file.FullPath, file.Version, file.Worksharing, false,
                new ObservableCollection<DataEntity>());
        }

        [Fact]
        public void SaveRenamesFilesOnDiskAndHandsBackTheRowsByDocId()
        {
            var rows = new List<RvtInfoExtension> { Row("A.rvt"), Row("B.rfa") };
            var viewModel = new RenameInfoViewModel(rows);
            foreach (var file in viewModel.AllFilesToRename) file.NewName = "P_" + file.CurrentName;

            viewModel.Save();

            Assert.True(File.Exists(Path.Combine(_folder, "P_A.rvt")));
            Assert.True(File.Exists(Path.Combine(_folder, "P_B.rfa")));
            Assert.False(File.Exists(rows[0].FilePath));
            Assert.Equal(rows.Select(r => r.DocId), viewModel.AllFilesRenamed.Select(r => r.DocId));
            Assert.Equal(new[] { "P_A.rvt", "P_B.rfa" }, viewModel.AllFilesRenamed.Select(r => r.FileName));
            Assert.Equal(Path.Combine(_folder, "P_A.rvt"), viewModel.AllFilesRenamed[0].FilePath);
        }

        [Fact]
        public void SaveSkipsDuplicateNamesAndNamesTakenOnDisk()
        {
            var rows = new List<RvtInfoExtension> { Row("A.rvt"), Row("B.rvt"), Row("C.rvt"), Row("Taken.rvt") };
            var viewModel = new RenameInfoViewModel(rows);
            var files = viewModel.AllFilesToRename;
            files[0].NewName = "Same";
            files[1].NewName = "Same";
            files[2].NewName = "Taken";

            viewModel.Save();

            Assert.Empty(viewModel.AllFilesRenamed);
            Assert.True(File.Exists(rows[0].FilePath));
            Assert.True(File.Exists(rows[1].FilePath));
            Assert.True(File.Exists(rows[2].FilePath));
            Assert.False(File.Exists(Path.Combine(_folder, "Same.rvt")));
        }

        [Fact]
        public void FilesAreListedWithoutButtonsWhenTheAutodeskFolderIsMissing()
        {
            GDConstraint.CreateFolderIfNotExisted(SettingInfoViewModel.FolderSetting);
            new SettingInfoViewModel().Repository.SaveSetting(new SettingRvtInfo(Path.Combine(_folder, "Autodesk")), SettingInfoViewModel.PathSetting);
            try
            {
                // The constructor opens a WPF DialogHost (no WPF on Mono); the rows start empty as its initializer leaves them.
                var viewModel = (RvtInfoViewModel)FormatterServices.GetUninitializedObject(typeof(RvtInfoViewModel));
                viewModel.AllFileExtensions = new ObservableCollection<RvtInfoExtension>();
                viewModel.GetFile(new FileInfo(WriteRevitFile(_folder, "A.rvt", "2023", Guid.NewGuid().ToString())));
                viewModel.GetFile(new FileInfo(WriteRevitFile(_folder, "B.rfa", "2024", Guid.NewGuid().ToString())));
                viewModel.Reload();

                Assert.Equal(new[] { "A.rvt", "B.rfa" }, viewModel.AllFileExtensions.Select(f => f.FileName));
                Assert.Equal("ATool - Revit Info (0 Opened | 2 Closed)", viewModel.CountFiles);
                Assert.All(viewModel.AllFileExtensions, f => Assert.Empty(f.RevitVersions));
            }
            finally
            {
                File.Delete(SettingInfoViewModel.PathSetting);
            }
        }

        [Fact]
        public void SettingKeepsTheAutodeskFolderAndFindsItsRevitVersions()
        {
            var autodesk = Path.Combine(_folder, "Autodesk");
            Directory.CreateDirectory(Path.Combine(autodesk, "Revit 2024"));
            Directory.CreateDirectory(Path.Combine(autodesk, "Revit 2025"));
            Directory.CreateDirectory(Path.Combine(autodesk, "AutoCAD 2024"));
            GDConstraint.CreateFolderIfNotExisted(SettingInfoViewModel.FolderSetting);
            var saved = new SettingInfoViewModel();
            saved.Repository.SaveSetting(new SettingRvtInfo(autodesk), SettingInfoViewModel.PathSetting);
            try
            {
                var viewModel = new SettingInfoViewModel();

                Assert.Equal(autodesk, viewModel.Folder);
                Assert.Equal(new[] { "Revit 2024", "Revit 2025" }, viewModel.Revit.Split('\n').Where(r => r != "").OrderBy(r => r));
            }
            finally
            {
                File.Delete(SettingInfoViewModel.PathSetting);
            }
        }
    }
}
