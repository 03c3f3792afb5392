using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Choices of the floors-from-CAD window: the CAD import, its layer, hatch or line, floor type, level.</summary>
    public class ModelFloorViewModel : ViewModelBase
    {
        private bool _isHatch = true;
        private bool _isLine;
        private ImportInstance _selectedCadLink;
        public UIDocument UiDoc;
        public Document Doc;

        public ModelFloorViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            AllCadLinks = new FilteredElementCollector(Doc).OfClass(typeof(ImportInstance)).Cast<ImportInstance>().ToList();
            SelectedCadLink = AllCadLinks.FirstOrDefault();
            AllFloorTypes = new FilteredElementCollector(Doc).OfClass(typeof(FloorType)).Cast<FloorType>().ToList();
            SelectedFloorType = AllFloorTypes.FirstOrDefault();
            AllLevels = new FilteredElementCollector(Doc).OfClass(typeof(Level)).Cast<Level>().ToList();
            SelectedLevel = AllLevels.FirstOrDefault(l => l.Id == Doc.ActiveView?.GenLevel?.Id) ?? AllLevels.FirstOrDefault();
        }

        public List<ImportInstance> AllCadLinks { get; }
        public List<string> AllLayers { get; private set; }
        public List<FloorType> AllFloorTypes { get; }
        public List<Level> AllLevels { get; }

        /// <summary>Choosing the CAD import lists its layers and selects the first.</summary>
        public ImportInstance SelectedCadLink
        {
            get => _selectedCadLink;
            set
            {
                _selectedCadLink = value;
                AllLayers = value == null ? new List<string>() : CadUtils.GetLayerNames(value);
                SelectedLayer = AllLayers.FirstOrDefault();
                OnPropertyChanged();
                OnPropertyChanged(nameof(AllLayers));
                OnPropertyChanged(nameof(SelectedLayer));
            }
        }

        public string SelectedLayer { get; set; }
        public FloorType SelectedFloorType { get; set; }
        public Level SelectedLevel { get; set; }
        public double Percent { get; set; }

        public bool IsHatch
        {
            get => _isHatch;
            set { _isHatch = value; OnPropertyChanged(); }
        }

        public bool IsLine
        {
            get => _isLine;
            set { _isLine = value; OnPropertyChanged(); }
        }
    }
}
