using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class ModelFloorCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRun(GetType().Name)) return Result.Cancelled;
            new ModelFloorWindow(new ModelFloorViewModel(commandData.Application.ActiveUIDocument)).ShowDialog();
            LicenseUtils.NumberCommandRun(GetType().Name);
            return Result.Succeeded;
        }
    }
}
