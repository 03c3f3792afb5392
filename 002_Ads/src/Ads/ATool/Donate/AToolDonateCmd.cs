using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens the donate window (nothing else starts it).</summary>
    [Transaction(TransactionMode.Manual)]
    public class AToolDonateCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            new AToolDonateWindow(new AToolDonateViewModel()).ShowDialog();
            return Result.Succeeded;
        }
    }
}
