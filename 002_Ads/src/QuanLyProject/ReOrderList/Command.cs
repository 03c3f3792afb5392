/*
 * Revit command that, after a license check, opens the sheet renumbering dialog for the active
 * schedule view and gathers whatever the dialog commits into one undoable step.
 */
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads;

[Transaction(TransactionMode.Manual)]
public class ReOrderSheetListCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        using (AssemblyLoader loader = new AssemblyLoader())
        {
            // A failed license check ends the command as Failed before anything is read from the
            // document.
            if (!LicenseUtils.CheckProgram(GetType().Name))
            {
                return Result.Failed;
            }

            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            Document doc = uiDoc.Document;
            // Only a schedule as the active view opens the dialog; any other view gets an error
            // box, and the command still logs usage and returns Succeeded.
            if (doc.ActiveView.ViewType == ViewType.Schedule)
            {
                using (TransactionGroup tsg = new TransactionGroup(doc))
                {
                    // The group starts before the modal dialog. Assimilate, run after the dialog
                    // closes, merges every transaction committed inside it into one undo entry.
                    tsg.Start(EncodeHelper.Base64DecryptFromString(""));
                    ReOrderSheetListViewModel viewModel = new ReOrderSheetListViewModel(uiDoc);
                    ReOrderSheetListWindow window = new ReOrderSheetListWindow(viewModel);
                    window.ShowDialog();
                    tsg.Assimilate();
                }
            }
            else
            {
                MessageBox.Show(
                    EncodeHelper.Base64DecryptFromString(""),
                    EncodeHelper.Base64DecryptFromString(""), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            LicenseUtils.AppenLog(GetType().Name);
        }
        return Result.Succeeded;
    }
}
