using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Starts the ceiling finishes window.</summary>
    [Transaction(TransactionMode.Manual)]
    public class CreateCeilingFinishesCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.IsValidCommandDateWriteLog(GetType().Name)) return Result.Cancelled;
            new CreateCeilingFinishesWindow(new CreateCeilingFinishesViewModel(commandData)).ShowDialog();
            LicenseUtils.IsValidCommandDateWriteLog(GetType().Name, true);
            return Result.Succeeded;
        }
    }
}
