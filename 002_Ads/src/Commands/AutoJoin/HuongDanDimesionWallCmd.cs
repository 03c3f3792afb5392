using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens the wall-dimension guide window (nothing else started it).</summary>
    [Transaction(TransactionMode.Manual)]
    public class HuongDanDimesionWallCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            new HuongDanDimesionWallWindow().ShowDialog();
            return Result.Succeeded;
        }
    }
}
