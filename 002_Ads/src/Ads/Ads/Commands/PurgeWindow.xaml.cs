using System.Windows;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Holds the nine purge panes, each on its own view model.</summary>
    public partial class PurgeWindow : Window
    {
        public PurgeWindow(UIApplication uiApplication)
        {
            InitializeComponent();
            ViewPane.DataContext = new ViewCleanViewModel(uiApplication);
            ViewTemplatePane.DataContext = new ViewTemplateCleanViewModel(uiApplication);
            SheetPane.DataContext = new SheetCleanViewModel(uiApplication);
            SchedulesPane.DataContext = new SchedulesCleanViewModel(uiApplication);
            FilterPane.DataContext = new FilterCleanViewModel(uiApplication);
            LinePane.DataContext = new LineCleanViewModel(uiApplication);
            ParameterPane.DataContext = new ParameterCleanViewModel(uiApplication);
            RoomPane.DataContext = new RoomCleanViewModel(uiApplication);
            CadImportPane.DataContext = new CadImportCleanViewModel(uiApplication);
        }
    }
}
