/*
 * Checks the license, shows the modal wall-finishes dialog built on the active document, then
 * deletes the settings folder's Temp subfolder. After that it makes a second license-log call with
 * an extra flag and reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Line = Autodesk.Revit.DB.Line;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using System.IO;
using ATool3.UI.WallFinishes;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class CreateWallFinishesCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                // A failed license check returns Failed before any dialog opens.
                if (!LicenseUtils.IsValidCommandDateWriteLog(GetType().Name)) return Result.Failed;
                var uiapp = commandData.Application;
                var uiDoc = uiapp.ActiveUIDocument;
                var app = uiapp.Application;
                var doc = uiDoc.Document;
                var viewModel = new CreateWallFinishesViewModel(uiDoc);
                var window = new CreateWallFinishesWindow(viewModel);
                window.ShowDialog();
                var tempPath = Path.Combine(new AConstraint().SettingFolder, "Temp");
                // This is the same Temp path where floor-type entries write preview images, so the
                // previews are cleared once the dialog closes.
                if(Directory.Exists(tempPath)) Directory.Delete(tempPath, true);

                // The result of this second call is ignored, so the command reports success
                // whatever it returns.
                LicenseUtils.IsValidCommandDateWriteLog(GetType().Name, true);
                return Result.Succeeded;
            }
        }
    }
}
