using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens the window that exports the checked schedules to Excel.</summary>
    [Transaction(TransactionMode.Manual)]
    public class ExportScheduleToExcelCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var viewModel = new ExportScheduleToExcelViewModel(commandData.Application.ActiveUIDocument);
            new ExportScheduleToExcelWindow(viewModel).ShowDialog();
            return Result.Succeeded;
        }
    }
}
