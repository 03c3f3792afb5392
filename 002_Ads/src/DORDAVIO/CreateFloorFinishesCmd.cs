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
            new CreateFloorFinishesWindow(new CreateFloorFinishesViewModel(commandData.Application.ActiveUIDocument)).ShowDialog();
            return Result.Succeeded;
        }
    }
}
