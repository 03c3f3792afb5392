using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Starts the floor finishes window.</summary>
    [Transaction(TransactionMode.Manual)]
    public class CreateFloorFinishesCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.IsValidCommandDateWriteLog(GetType().Name)) return Result.Cancelled;
            new CreateFloorFinishesWindow(new CreateFloorFinishesViewModel(commandData.Application.ActiveUIDocument)).ShowDialog();
            LicenseUtils.IsValidCommandDateWriteLog(GetType().Name, true);
            return Result.Succeeded;
        }
    }
}
