using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Starts the callout views: pick a callout, then create its views.</summary>
    [Transaction(TransactionMode.Manual)]
    public class ViewCalloutCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            var viewModel = new ViewCalloutViewModel(commandData.Application);
            viewModel.SelectObject();
            viewModel.StartCreateViewCallout();
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
