/*
 * Runs an external command that first checks a license, then opens the copy-text dialog inside a
 * transaction group, so that whatever transactions the dialog commits can be undone together.
 * Cancelling the dialog rolls the group back. Accepting it merges the group, and only after that
 * is usage recorded.
 */
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using System.Drawing;
using Color = System.Windows.Media.Color;
using Document = Autodesk.Revit.DB.Document;
using WF = System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Level = Autodesk.Revit.DB.Level;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class CopyTextCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (var loader = new AssemblyLoader())
            {
                var uiApp = commandData.Application;
                var uiDoc = uiApp.ActiveUIDocument;
                var app = uiApp.Application;
                var doc = uiDoc.Document;

                // The license is checked before the transaction group starts, so a refused license
                // ends the command with the document untouched.
                if (!LicenseUtils.CheckLicense(this.GetType().Name))
                {
                    return Result.Cancelled;
                }

                using (var ts = new TransactionGroup(doc))
                {
                    ts.Start("Đánh số");
                    var viewModel = new CopyTextViewModel(uiDoc);
                    var view = new CopyTextWindow(viewModel);
                    // ShowDialog returns a nullable bool, so closing the window without
                    // DialogResult set to true counts as a cancel and discards every change made
                    // while it was open.
                    if (view.ShowDialog() != true)
                    {
                        ts.RollBack();
                        return Result.Cancelled;
                    }
                    // Assimilate merges the inner transactions committed during the dialog into
                    // one undo step under the group's name.
                    ts.Assimilate();
                }
                // Usage is updated only on the accepted path; both cancel paths return earlier.
                LicenseUtils.UpdateUsageFromFile(this.GetType().Name);
                return Result.Succeeded;
            }
        }
    }
}
