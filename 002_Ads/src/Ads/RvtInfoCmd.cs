/*
 * Revit external command in manual transaction mode. Inside an AssemblyLoader scope it checks the
 * licence under its class name and returns Cancelled on failure. Otherwise it shows the
 * file-information window modally and calls UpdateCallTimes only after that window closes.
 */
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;


namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class RvtInfoCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                if (!LicenseUtils.CheckLicense(GetType().Name))
                {
                    return Result.Cancelled;
                }
                var viewModel = new RvtInfoViewModel(commandData);
                new RvtInfoWindow(viewModel).ShowDialog();

                LicenseUtils.UpdateCallTimes(GetType().Name);
                return Result.Succeeded;
            }
        }

    }
}
