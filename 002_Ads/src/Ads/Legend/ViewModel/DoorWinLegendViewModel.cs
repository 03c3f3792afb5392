using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>The door/window legend job: the chosen types, parameters and settings, and the legend views made from the template.</summary>
    public class DoorWinLegendViewModel : ViewModelBase
    {
        private bool _isEnableButton = true;
        private string _message;
        private string _percent;
        private double _value;

        public DoorWinLegendViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            var frames = LegendUtils.ObtenerEtiquetas(Doc, "ID", AllDoorTypeMarkName.Legend);
            LegendUtils.ListUpper = frames.Where(f => (f as ElementType)?.FamilyName == AllDoorTypeMarkName.UpperFrame).ToList();
            LegendUtils.ListLower = frames.Where(f => (f as ElementType)?.FamilyName == AllDoorTypeMarkName.LowerFrame).ToList();
            SelectedElmViewModel = new SelectedElmViewModel(uiDoc);
            SelectedParaViewModel = new SelectedParaViewModel(uiDoc);
            SettingDeploymentViewModel = new SettingDeploymentViewModel(uiDoc, SelectedElmViewModel, SelectedParaViewModel);
        }

        public UIDocument UiDoc { get; }
        public Document Doc { get; }
        public SelectedElmViewModel SelectedElmViewModel { get; }
        public SelectedParaViewModel SelectedParaViewModel { get; }
        public SettingDeploymentViewModel SettingDeploymentViewModel { get; }

        public bool IsEnableButton
        {
            get => _isEnableButton;
            set
            {
                _isEnableButton = value;
                OnPropertyChanged(nameof(IsEnableButton));
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public string Percent
        {
            get => _percent;
            set
            {
                _percent = value;
                OnPropertyChanged(nameof(Percent));
            }
        }

        public double Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public View CreateLegendView() => LegendLib.CreateLegendView(Doc);

        public View DuplicateLegend(DoorWinLegendExtension legendExtension, View legendView) =>
            LegendLib.DuplicateLegend(Doc, legendExtension, legendView);

        /// <summary>Deletes the template's line styles that no detail line of the project uses any more.</summary>
        public void ClearUnusedSubCategoryDoorWinLegend()
        {
            var used = new FilteredElementCollector(Doc).OfClass(typeof(DetailCurve)).Cast<DetailCurve>().Select(c => c.LineStyle?.Id).ToList();
            var unused = new FilteredElementCollector(Doc).OfClass(typeof(GraphicsStyle))
                .Where(s => s.Name.Contains(DraftingViewName.DoorLegend) && !used.Contains(s.Id)).Select(s => s.Id).ToList();
            if (!unused.Any()) return;
            using var transaction = new Transaction(Doc, "Clear unused legend line styles");
            transaction.Start();
            Doc.Delete(unused);
            transaction.Commit();
        }

        public void ResetSetting()
        {
            SettingDeploymentViewModel.SetViewModel();
            OnPropertyChanged(nameof(SettingDeploymentViewModel));
        }
    }
}
