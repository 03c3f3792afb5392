using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using MaterialDesignThemes.Wpf;

namespace Ads
{
    /// <summary>
    /// The upload window's view model: AddFamily (UploadFamilyHubHandler, in Revit's context) saves the project's
    /// loadable families with their preview images into a temporary folder; UploadFamiliesAsync puts each one with its
    /// name, copyright and tags into the hub (OnlineFamilyLib.UploadFamily), into the selected menu, awaiting approval.
    /// </summary>
    public class UploadFamilyViewModel : ViewModelBase
    {
        public OnlineFamilyHubViewModel ViewModel { get; }
        public RaiseEnum EventRaise { get; set; }
        public List<Family> Families { get; } = new List<Family>();
        public ObservableCollection<FamilyUploadExtension> AllFamilyUpload { get; } = new ObservableCollection<FamilyUploadExtension>();
        public string PathImageTemp { get; } = Path.Combine(Path.GetTempPath(), "ATool", "FamilyUpload", Guid.NewGuid().ToString("N"));

        private string _status = "0";
        public string Status
        {
            get => _status;
            set { _status = value; OnPropertyChanged(nameof(Status)); }
        }

        public UploadFamilyViewModel(OnlineFamilyHubViewModel viewModel)
        {
            ViewModel = viewModel;
            ViewModel.UploadHandler.ViewModel = this;
        }

        internal void AddFamily()
        {
            Families.Clear();
            Families.AddRange(new FilteredElementCollector(ViewModel.Doc).OfClass(typeof(Family)).Cast<Family>());
            foreach (var family in Families.Where(f => AllFamilyUpload.All(u => u.FamilyName != f.Name)))
            {
                var symbol = family.GetFamilySymbolIds().Select(ViewModel.Doc.GetElement).OfType<ElementType>().FirstOrDefault();
                if (symbol == null) continue;
                var path = OnlineFamilyLib.ExportFamily(ViewModel.Doc, family, PathImageTemp);
                var image = ViewModel.Doc.SaveImageTypeToPNG(symbol, 256, PathImageTemp);
                var size = (new FileInfo(path).Length / 1048576.0).ToString("0.00") + " Mb";
                AllFamilyUpload.Add(new FamilyUploadExtension(Guid.NewGuid().ToString("N"), symbol, ViewModel.SelectedMenu, ViewModel,
                    family.Name, size, image, path));
            }
            Status = AllFamilyUpload.Count.ToString();
            ViewModel.HideLoading();
        }

        public async Task UploadFamiliesAsync(Snackbar snackbar, ProgressBar progressBar)
        {
            progressBar.Maximum = AllFamilyUpload.Count;
            progressBar.Value = 0;
            foreach (var family in AllFamilyUpload.ToList())
            {
                family.IsLoading = true;
                bool uploaded = await Task.Run(() => OnlineFamilyLib.UploadFamily(family.Id, family.Name, family.Owner, family.Size,
                    family.Category, family.RevitVersion, family.Copyright, family.Tag, family.MenuIds, family.PathUpload, family.ImagePath));
                family.IsLoading = false;
                if (uploaded) AllFamilyUpload.Remove(family);
                progressBar.Value++;
            }
            Status = AllFamilyUpload.Count.ToString();
            snackbar.MessageQueue?.Enqueue("Family: " + (progressBar.Maximum - AllFamilyUpload.Count) + " / " + progressBar.Maximum);
        }
    }
}
