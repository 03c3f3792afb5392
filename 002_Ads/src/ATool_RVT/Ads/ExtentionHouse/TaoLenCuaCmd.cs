using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class TaoLenCuaCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            new TaoLenCuaWindow(new TaoLenCuaViewModel(commandData.Application.ActiveUIDocument)).Show();
            return Result.Succeeded;
        }
    }
}
