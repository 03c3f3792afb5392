/*
 * Runs as a Revit external command that checks the license and then shows the door-deployment
 * window modally. After the window closes, it deletes a temporary folder under the settings
 * folder. Any exception is shown in an error box. Usage is recorded whether or not an exception
 * occurred.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace Ads
{
    /// <summary>
    /// Manual mode means Revit opens no transaction itself, so the command's code must create its
    /// own.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class TrienKhaiCuaCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Everything runs inside the AssemblyLoader scope, which is disposed on every return
            // path.
            using (new AssemblyLoader())
            {
                // An unlicensed command returns Cancelled before any UI is shown and without
                // recording usage.
                if (!LicenseUtils.IsLicensed(GetType().Name))
                {
                    return Result.Cancelled;
                }
                UIApplication uiApp = commandData.Application;
                UIDocument uiDoc = uiApp.ActiveUIDocument;
                Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
                Document doc = uiDoc.Document;
                try
                {
                    TrienKhaiCuaViewModel viewModel = new(uiDoc);
                    TrienKhaiCuaWindow mainWindow = new(viewModel);
                    mainWindow.ShowDialog();
                    string dtTam = Path.Combine(new AConstraint().SettingFolder, Encoding.UTF8.GetString(Convert.FromBase64String("VGVtcA==")),
                            Encoding.UTF8.GetString(Convert.FromBase64String("ZGlyQ29weQ==")));
                    // Deletes the folder recursively only if it exists.
                    if (Directory.Exists(dtTam))
                    {
                        Directory.Delete(dtTam, true);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message,
                       AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("VG/0w6FuIFRodXnhur90IEtyw6pt"))),
                       MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // Reached after success and after a caught exception, so either path returns
                // Succeeded.
                LicenseUtils.Used(GetType().Name);
                return Result.Succeeded;
            }
        }
    }
}
