/*
 * Runs a Revit command that lets the user pick columns in a plan view and dimension them through a
 * dialog. It checks tool access, requires the active view to be a plan, prompts for a column
 * selection, and keeps only column family instances sorted by name. It then hands those instances
 * and the UI document to a view model shown in a modal window. Work done while the window is open
 * sits in one transaction group, which becomes a single undo step when the dialog is confirmed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class DimColumnPlanCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                // Failed access cancels the command with no message shown here.
                if (!LicenseUtils.ValidateLicenseAndToolAccess(this.GetType().Name))
                {
                    return Result.Cancelled;
                }
                UIApplication uiapp = commandData.Application;
                UIDocument uidoc = uiapp.ActiveUIDocument;
                Autodesk.Revit.ApplicationServices.Application app = uiapp.Application;
                Document doc = uidoc.Document;
                if (!(doc.ActiveView is ViewPlan))
                {
                    System.Windows.MessageBox.Show(GlobalVarsDim.NOT_ACTIVE_VIEWPLAN, AToolLanguage.GetString(GlobalVarsDim.WARNING), MessageBoxButton.OK, MessageBoxImage.Error);
                    // A non-plan view returns Succeeded after the error box, so Revit does not
                    // report a failed command.
                    return Result.Succeeded;
                }
                List<Reference> refs = new List<Reference>();
                try
                {
                    // PickObjects throws when the user presses Esc, and the catch treats any
                    // failure here as an empty selection.
                    refs = uidoc.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, new ColumnSelectionFilter(), GlobalVarsDim.SELECT_COLUMNS).ToList();
                }
                catch
                {
                    System.Windows.MessageBox.Show(GlobalVarsDim.NOT_SELECTED_ELEMENTS, AToolLanguage.GetString(GlobalVarsDim.WARNING), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return Result.Cancelled;
                }
                if (refs.Any())
                {
                    // The collector is limited to the picked ids and re-checks category and class,
                    // then sorts the instances alphabetically by Name.
                    List<ElementId> selectedElementIds = refs.Select(r => doc.GetElement(r).Id).ToList();
                    List<ElementFilter> filters = new List<ElementFilter>();
                    filters.Add(new ElementCategoryFilter(BuiltInCategory.OST_StructuralColumns));
                    filters.Add(new ElementCategoryFilter(BuiltInCategory.OST_Columns));
                    LogicalOrFilter filter = new LogicalOrFilter(filters);
                    List<Element> instances =
                        new FilteredElementCollector(doc, selectedElementIds).WhereElementIsNotElementType().OfClass(typeof(FamilyInstance)).WherePasses(filter)
                        .OrderBy(ins => ins.Name).ToList();

                    using (TransactionGroup transG = new TransactionGroup(doc))
                    {
                        transG.Start("Columns Dim");
                        DimColumnPlanViewModel viewModel = new DimColumnPlanViewModel(uidoc, instances);
                        DimColumnPlanWindow dimColumnPlanWD = new DimColumnPlanWindow(viewModel);
                        // A false result returns before Assimilate, so disposing the started group
                        // rolls back everything done inside it and skips the access-time update.
                        if (dimColumnPlanWD.ShowDialog() == false)
                        {
                            return Result.Succeeded;
                        }
                        transG.Assimilate();
                    }
                }
                // This is reached only when the selection is empty or the dialog was confirmed.
                LicenseUtils.UpdateLastAccessTime(this.GetType().Name);
            }
            return Result.Succeeded;
        }
    }
}
