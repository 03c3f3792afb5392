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
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            var viewModel = new ExportScheduleToExcelViewModel(commandData.Application.ActiveUIDocument);
            new ExportScheduleToExcelWindow(viewModel).ShowDialog();
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
