/*
 * Entry point that opens the rename dialog for the active document. It is gated by
 * LicenseUtils.awx before the dialog opens and followed by LicenseUtils.awy after the dialog
 * closes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads;

[Transaction(TransactionMode.Manual)]
public class RenameViewCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        using (new AssemblyLoader())
        {
            if (!LicenseUtils.awx(GetType().Name))
            {
                return Result.Cancelled;
            }

            var uiApp = commandData.Application;
            var uiDoc = uiApp.ActiveUIDocument;

           
            RenameViewViewModel renameViewViewModel = new RenameViewViewModel(uiDoc);
            RenameViewWindow  renameViewWindow = new RenameViewWindow(renameViewViewModel);
            // ShowDialog blocks until the window closes, so awy runs only afterwards, and
            // Succeeded is returned however the dialog was closed.
            renameViewWindow.ShowDialog();
        LicenseUtils.awy(GetType().Name);
            return Result.Succeeded;
        }
    }
}
