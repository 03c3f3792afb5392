/*
 * Revit command that, inside an AssemblyLoader scope, builds the tools view model and shows its
 * window modelessly. Any exception is shown in a message box and the command still returns
 * Succeeded.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads;

[Transaction(TransactionMode.Manual)]
public class AllToolsCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        using (new AssemblyLoader())
        {
            // The instance is discarded, but it is created before the view model and window, which
            // call AToolLanguage.GetString.
            var _ = new AToolLanguage(new AConstraint());
            try
            {
                var viewModel = new AllToolsViewModel();
                var mainView = new AllToolsWindow(viewModel);
                mainView.Show();
            }

            catch (Exception e)
            {
                global::System.Windows.MessageBox.Show(e.ToString(), AToolLanguage.GetString("ATools_Mess_CheckUpdate"), global::System.Windows.MessageBoxButton.OK,
                    global::System.Windows.MessageBoxImage.Error);
            }
            return Result.Succeeded;
        }
    }
}
