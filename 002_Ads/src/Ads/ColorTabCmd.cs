/*
 * Revit command that returns Failed without acting when LicenseUtils.CheckLicense rejects this
 * class's name. Otherwise it calls ChangeColorTabOnClick with the current UIApplication, then
 * calls LicenseUtils.CheckCountCmd with the same name; an exception from the first call skips the
 * second.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class ColorTabCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (AssemblyLoader assemblyLoader = new AssemblyLoader())
            {
                if (!LicenseUtils.CheckLicense(GetType().Name))
                {
                    return Result.Failed;
                }

                UIApplication uiapp = commandData.Application;
                ColorTabSettingLib.ChangeColorTabOnClick(uiapp);
                LicenseUtils.CheckCountCmd(GetType().Name);
                return Result.Succeeded;
            }
        }

    }
}
