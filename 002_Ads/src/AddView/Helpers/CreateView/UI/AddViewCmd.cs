using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens AddViewWindow (modeless: its work runs through an external event).</summary>
    [Transaction(TransactionMode.Manual)]
    public class AddViewCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            new AddViewWindow(new AddViewViewModel(commandData.Application.ActiveUIDocument)).Show();
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
