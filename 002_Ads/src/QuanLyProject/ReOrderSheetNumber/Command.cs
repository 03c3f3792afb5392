/*
 * Revit command that, after a license check, requires exactly one selected element and passes the
 * command data and that element's id to ReOrderViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads;

[Transaction(TransactionMode.Manual)]
public class ReOrderCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        using (AssemblyLoader loader = new AssemblyLoader())
        {
            if (!LicenseUtils.CheckProgram(GetType().Name))
            {
                return Result.Failed;
            }

            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            Document doc = uiDoc.Document;
            List<ElementId> selectElementIds = uiDoc.Selection.GetElementIds().ToList();
            // Zero or several selected elements show an error box and return Succeeded early, so
            // no usage log is written for that run.
            if (selectElementIds.Count != 1)
            {
                MessageBox.Show(
                    EncodeHelper.Base64DecryptFromString(""),
                    AToolLanguage.GetString(EncodeHelper.Base64DecryptFromString("")),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return Result.Succeeded;
            }
            // Only the constructor runs here and the instance is not kept; usage is logged after
            // it returns.
            ReOrderViewModel viewModel = new ReOrderViewModel(commandData, selectElementIds);
            LicenseUtils.AppenLog(GetType().Name);
        }
        return Result.Succeeded;
    }
}
