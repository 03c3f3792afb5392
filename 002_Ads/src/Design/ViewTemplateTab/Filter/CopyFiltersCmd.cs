using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens CopyFiltersWindow (modeless: its work runs through CopyFiltersHandler's external event).</summary>
    [Transaction(TransactionMode.Manual)]
    public class CopyFiltersCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            new CopyFiltersWindow(new CopyFiltersViewModel(commandData.Application)).Show();
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
