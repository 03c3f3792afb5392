using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Choices of the floors-from-CAD window: the CAD import, its layer, hatch or line, floor type, level.</summary>
    public class ModelFloorViewModel : ViewModelBase
    {
        private bool _isHatch = true;
        private bool _isLine;
        public UIDocument UiDoc;
        public Document Doc;

        public ModelFloorViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            SelectedCadLink = new FilteredElementCollector(Doc).OfClass(typeof(ImportInstance)).Cast<ImportInstance>().FirstOrDefault();
            SelectedLayer = SelectedCadLink == null ? null : CadUtils.GetLayerNames(SelectedCadLink).FirstOrDefault();
            SelectedFloorType = new FilteredElementCollector(Doc).OfClass(typeof(FloorType)).Cast<FloorType>().FirstOrDefault();
            SelectedLevel = Doc.ActiveView?.GenLevel ?? new FilteredElementCollector(Doc).OfClass(typeof(Level)).Cast<Level>().FirstOrDefault();
        }

        public ImportInstance SelectedCadLink { get; set; }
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
