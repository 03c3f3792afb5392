using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Starts the lean concrete settings window; OK hands its view model to the process window (pick and create).</summary>
    [Transaction(TransactionMode.Manual)]
    public class BeTongLotMongCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            var viewModel = new BeTongLotMongViewModel(commandData.Application.ActiveUIDocument);
            if (new BeTongLotMongWindow(viewModel).ShowDialog() != true) return Result.Cancelled;
            new BeTongLotMongProcess(viewModel);
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
