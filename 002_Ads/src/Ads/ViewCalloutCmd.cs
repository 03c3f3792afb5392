using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Starts the callout views: pick a callout, set its views in the settings window, then create them.</summary>
    [Transaction(TransactionMode.Manual)]
    public class ViewCalloutCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
            var viewModel = new ViewCalloutViewModel(commandData.Application);
            if (!viewModel.SelectObject() || !ShowSettings(viewModel)) return Result.Cancelled;
            viewModel.StartCreateViewCallout();
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }

        /// <summary>The callout's settings window; false when the user cancels. Kept out of Execute, which must not name a WPF type.</summary>
        private static bool ShowSettings(ViewCalloutViewModel viewModel) => new ViewCalloutWindow(viewModel).ShowDialog() == true;
    }
}
