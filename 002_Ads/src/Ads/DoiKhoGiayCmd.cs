/*
 * Revit command that checks the licence, opens the title-block swap dialog for the active document
 * as a modal window, and then records one use of the tool.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;


namespace Ads
{
    /// <summary>
    /// Manual mode lets the view model open its own transaction when it swaps title blocks.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DoiKhoGiayCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                // When CheckLicenseAndShowMessage returns false, the command fails before any
                // window opens.
                if (!LicenseUtils.CheckLicenseAndShowMessage(GetType().Name)) return Result.Failed;
                var uiApp = commandData.Application;
                var uiDoc = uiApp.ActiveUIDocument;
                var viewModel = new DoiKhoGiayViewModel(uiDoc);
                var window = new DoiKhoGiayWindow(viewModel);
                window.ShowDialog();
                LicenseUtils.UpdateCountForTool(GetType().Name);
                return Result.Succeeded;
            }
        }
    }
}
