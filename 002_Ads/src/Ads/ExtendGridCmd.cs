/*
 * Runs a Revit command that lets the user pick grids and then opens a dialog whose view model sets
 * their vertical extents between two levels. Every edit the dialog makes runs inside one
 * transaction group, which is merged into a single undo step by Assimilate only when the dialog
 * returns true. The command checks that the document has levels before the dialog opens, because
 * the view model reads the first level without checking.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Ads
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class ExtendGridCmd : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            UIApplication uiApplication = commandData.Application;
            UIDocument uidoc = uiApplication.ActiveUIDocument;
            Autodesk.Revit.ApplicationServices.Application app = uiApplication.Application;
            Document doc = uidoc.Document;
            using (AssemblyLoader assemblyLoader = new AssemblyLoader())
            {
                // When HandleLicewowe returns false, the command ends as Cancelled before any
                // selection is made.
                if (!LicenseUtils.HandleLicewowe(this.GetType().Name))
                    return Result.Cancelled;
                List<Reference> grids;
                try
                {
                    grids = uidoc.Selection.PickObjects(ObjectType.Element, new GridsSelectionFilter(), AToolLanguage.GetString("select0")).ToList();
                }
                catch
                {
                    // Any exception from PickObjects lands here, including the one thrown when the
                    // user presses Esc, and the command still reports Succeeded.
                    MessageBox.Show(AToolLanguage.GetString("extendGridMsg1"), AToolLanguage.GetString("errorTitle"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return Result.Succeeded;
                }

                var listlevel = uidoc.Document.GetAllLevel();
                if (!listlevel.Any())
                {
                    MessageBox.Show(AToolLanguage.GetString("Không có cao độ"), AToolLanguage.GetString("errorTitle"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return Result.Succeeded;
                }
                using (var transGroup = new TransactionGroup(doc))
                {
                    transGroup.Start("Adjust Grids");
                    var vm = new ExtendGridViewModel(uidoc, grids);
                    var extendGridWindow = new ExtendGridWindow(vm);
                    var result = extendGridWindow.ShowDialog();
                    // Only a true DialogResult reaches Assimilate. A cancelled or closed dialog
                    // returns here, and the unfinished group is rolled back when the using block
                    // disposes it.
                    if (!result == true) return Result.Succeeded;
                    transGroup.Assimilate();
                }
                LicenseUtils.HandleLicecrt(this.GetType().Name);
            }
            return Result.Succeeded;
        }
    }
}
