/*
 * Runs a Revit export-to-CAD command: it checks the license, collects the document's sheets, and
 * cancels with a warning if there are none. Otherwise it opens the export window for the currently
 * selected sheets inside a transaction group. Work committed while the window is open is merged
 * into one undo step, or rolled back if an exception escapes. Usage is recorded only after the
 * group has been handled.
 */
using System;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>
    /// Manual mode lets the command open its own TransactionGroup instead of Revit wrapping the
    /// call in one.
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class ExportCadCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                if (LicenseUtils.CheckLicense(GetType().Name) == false)
                {
                    return Result.Cancelled;
                }
                var uiapp = commandData.Application;
                var uidoc = uiapp.ActiveUIDocument;
                var doc = uidoc.Document;
                // The sheet check runs before any transaction group exists, so cancelling here
                // leaves the document untouched.
                var sheets = SheetUtilsAv.GetAllSheetsAv(doc);
                if (!sheets.Any())
                {
                    MessageBox.Show("", AToolLanguage.GetString(""), 
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return Result.Cancelled;
                }
                using (var transGroup = new TransactionGroup(uidoc.Document))
                {
                    transGroup.Start();
                    try
                    {
                        // Only ViewSheet ids are kept from the current selection; the list is
                        // empty when nothing or no sheet is selected.
                        var sheetIds = uidoc.Selection.GetElementIds()
                            .Where(id => doc.GetElement(id) is ViewSheet).ToList();
                        MessageBox.Show("", 
                            "", MessageBoxButton.OK,
                            MessageBoxImage.Information);
                        var viewmodel = new ExportCadViewModel(uidoc);
                        viewmodel.ReadData(sheetIds);
                        var window = new ExportCadWindow(viewmodel);
                        // ShowDialog blocks until the window closes, so every transaction the
                        // window commits falls inside the open group.
                        window.ShowDialog();
                    }
                    catch (Exception)
                    {
                        if (transGroup.HasStarted())
                        {
                            transGroup.RollBack();
                            return Result.Cancelled;
                        }
                    }

                    // Assimilate merges all transactions committed in the group into a single undo
                    // entry.
                    transGroup.Assimilate();
                }

                LicenseUtils.RecordUsage(GetType().Name);
                return Result.Succeeded;
            }
        }
    }
}
