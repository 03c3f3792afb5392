/*
 * Revit command that opens one fixed web address through AProcess.OpenWebsite; the address is
 * stored Base64-encoded and decoded at run time. Any exception is shown as its full text in an
 * error box, and the command reports Succeeded in every case.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Text;
using System.Windows;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class GiaCongBanVeCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (AssemblyLoader assemblyLoader = new AssemblyLoader())
            {
                try
                {
                    AProcess.OpenWebsite(Encoding.UTF8.GetString(Convert.FromBase64String("aHR0cHM6Ly9waXhlbGNyYWZ0LnZuL2RvYW4tdmUtY29uZy10cmlub2g=")));

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), SolvoRoLanguage.GetString(0xB1851A6D), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return Result.Succeeded;
            }
        }

    }
}
