/*
 * A Revit command that shows the account window as a modal dialog inside an AssemblyLoader scope,
 * after asking for server time and building a language object. Any exception appears in an error
 * message box, and the command reports success in every case.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class AToolAccountCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                try
                {
                    DateTimeUtils.GetServerTime();
                    // The new instance is not kept, so only its constructor runs.
                    new AToolLanguage(new AConstraint(null));
                    AToolAccountViewModel viewModel = new AToolAccountViewModel();
                    AToolAccountWindow window = new AToolAccountWindow(viewModel);
                    // ShowDialog blocks until the user closes the window.
                    window.ShowDialog();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString(), AToolLanguage.GetString(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("RsOgaSBraG/huqNu"))), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                // Succeeded is returned even after an exception, so Revit never sees the command
                // fail.
                return Result.Succeeded;
            }
        }
    }
}
