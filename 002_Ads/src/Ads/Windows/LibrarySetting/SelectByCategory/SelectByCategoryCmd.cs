using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens the window that selects the elements of the chosen categories.</summary>
    [Transaction(TransactionMode.Manual)]
    public class SelectByCategoryCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            var viewModel = new SelectByCategoryViewModel(commandData.Application.ActiveUIDocument);
            new SelectByCategoryWindow(viewModel).ShowDialog();
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
