using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class TaoGiangTuongCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            new TaoGiangTuongWindow(new TaoGiangTuongViewModel(commandData.Application.ActiveUIDocument)).ShowDialog();
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
