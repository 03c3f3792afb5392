/*
 * Runs the sheet-renaming command inside an AssemblyLoader scope: it returns Failed if the license
 * check for this class name fails, otherwise shows the rename window modally for the active
 * document, then calls Supervisor and returns Succeeded whatever the dialog result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class RenameSheetCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (var _ = new AssemblyLoader())
            {
                if (!LicenseUtils.IsValid(this.GetType().Name)) return Result.Failed;

                var uiApp = commandData.Application;
                var uiDoc = uiApp.ActiveUIDocument;

                var viewModel = new RenameSheetViewModel(uiDoc);
                var view = new RenameSheetWindow(viewModel);
                view.ShowDialog();

                LicenseUtils.Supervisor(this.GetType().Name);
                return Result.Succeeded;
            }
        }
    }
}
