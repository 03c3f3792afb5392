/*
 * Revit external command for AlignType.Left. It checks its own type name with LicenseUtils, runs
 * AlignLib.Initializer, records the name and returns the Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]

public class AlignLeftCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        using (new AssemblyLoader())
        {
            var className = GetType().Name;
            // Rejection ends the command as Cancelled. An exception from Initializer skips
            // SaveName, because SaveName runs only after Initializer returns.
            if (!LicenseUtils.CheckClassName(className))
                return Result.Cancelled;

            var methods = new AlignLib();
            var results = methods.Initializer(commandData, ref message, AlignType.Left);
            LicenseUtils.SaveName(className);
            return results;
        }
    }
}
}
