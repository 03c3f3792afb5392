using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens the purge window (views, templates, sheets, schedules, filters, line patterns, parameters, rooms, CAD imports).</summary>
    [Transaction(TransactionMode.Manual)]
    public class PurgeCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckLicense(GetType().Name)) return Result.Cancelled;
            new PurgeWindow(commandData.Application).ShowDialog();
            LicenseUtils.RecordUsage(GetType().Name);
            return Result.Succeeded;
        }
    }
}
