/*
 * A Revit external command that first checks the license and then opens the tab visibility window
 * modally for the active document. The window is wrapped in a transaction group, so any
 * transactions it commits are merged into one. License use is recorded only after the window
 * closes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class TabVisibleCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                // A failed check returns Cancelled before any window opens; leaving the using
                // block still disposes the AssemblyLoader.
                if (!LicenseUtils.LicenseValidation(GetType().Name)) return Result.Cancelled;
                // Application and document
                UIApplication uiApp = commandData.Application;
                UIDocument uiDoc = uiApp.ActiveUIDocument;
                Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
                Document doc = uiDoc.Document;

                using (TransactionGroup transGroup = new TransactionGroup(doc))
                {
                    transGroup.Start("Tab");
                  
                    TabVisibleViewModel tabVisibleViewModel = new TabVisibleViewModel(uiApp);

                    TabVisibleWindow tabVisibleWindow = new TabVisibleWindow(tabVisibleViewModel);
                    // ShowDialog blocks until the window closes, so Assimilate below runs only
                    // after the user is done.
                    tabVisibleWindow.ShowDialog();
                    // Merges the transactions committed inside the group into one entry named
                    // "Tab".
                    transGroup.Assimilate();
                }
                LicenseUtils.LicenseActive(GetType().Name);
            }
            return Result.Succeeded;
        }
    }
}
