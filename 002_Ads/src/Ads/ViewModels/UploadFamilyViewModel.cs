using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>
    /// The upload window's view model (issue 17 brings the upload in): here only what UploadFamilyHubHandler calls,
    /// AddFamily collecting the project's loadable families to upload.
    /// </summary>
    public class UploadFamilyViewModel : ViewModelBase
    {
        public OnlineFamilyHubViewModel ViewModel { get; }
        public RaiseEnum EventRaise { get; set; }
        public List<Family> Families { get; } = new List<Family>();

        public UploadFamilyViewModel(OnlineFamilyHubViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        internal void AddFamily()
        {
            Families.Clear();
            Families.AddRange(new FilteredElementCollector(ViewModel.Doc).OfClass(typeof(Family)).Cast<Family>());
        }
    }
}
