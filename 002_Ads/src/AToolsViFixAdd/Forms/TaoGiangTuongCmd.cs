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
            new TaoGiangTuongWindow(new TaoGiangTuongViewModel(commandData.Application.ActiveUIDocument)).ShowDialog();
            return Result.Succeeded;
        }
    }
}
