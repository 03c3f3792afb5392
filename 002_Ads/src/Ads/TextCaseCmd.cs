/*
 * Revit external command that opens the text-case window in the active document. It first checks
 * the licence for this command's class name and cancels if that check fails. The modal window runs
 * inside a TransactionGroup that is assimilated on close, so all the edits made from it become one
 * undo step. Usage is recorded only after the window closes.
 */
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using View = Autodesk.Revit.DB.View;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class TextCaseCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The loader is disposed when the command returns, so its assembly resolution lasts
            // only for this call.
            using (var assemblyResolver = new AssemblyLoader()) // Kích hoạt AssemblyResolve
            {
                // Licence
                if (LicenseUtils.AuthorizeType(this.GetType().Name) == false)
                {
                    // Returning Cancelled here skips the transaction group and the usage record.
                    return Result.Cancelled;
                }

                // Revit
                UIApplication uiApp = commandData.Application;
                UIDocument uiDoc = uiApp.ActiveUIDocument;
                Document doc = uiDoc.Document;

                // Each Apply in the window commits its own Transaction; Assimilate merges them
                // into one "Text Case" undo entry.
                using (TransactionGroup tg = new TransactionGroup(doc))
                {
                    tg.Start("Text Case");

                    #region Main

                    TextCaseViewModel viewModel = new TextCaseViewModel(uiDoc);
                    TextCaseWindow window = new TextCaseWindow(viewModel);
                    window.ShowDialog();

                    #endregion

                    tg.Assimilate();
                }

                LicenseUtils.ViewUsedCmd(this.GetType().Name); //ghi nhan lich su su dung
                return Result.Succeeded;
            }
        }
    }
}
