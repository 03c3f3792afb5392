/*
 * Two Revit external commands pass AlignType.Horizontally or AlignType.Vertically to
 * AlignLib.Initializer. Each first checks its own class name with LicenseUtils.CheckClassName,
 * runs inside an AssemblyLoader scope and records the name with SaveName after Initializer
 * returns.
 */
namespace Ads
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// Manual mode means Revit starts no transaction for the command, so any model change has to be
    /// made in a transaction opened by the code it calls.
    /// </summary>
    [Transaction(TransactionMode.Manual)]

    public class DistributeHorizontallyCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                var className = GetType().Name;
                // The checked and saved name is "DistributeHorizontallyCmd". Rejection returns
                // Cancelled without creating AlignLib.
                if (!LicenseUtils.CheckClassName(className))
                    return Result.Cancelled;

                var methods = new AlignLib();
                var results = methods.Initializer(commandData, ref message, AlignType.Horizontally);
                LicenseUtils.SaveName(className);
                return results;
            }
        }
    }

    [Transaction(TransactionMode.Manual)]

    public class DistributeVerticallyCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                var className = GetType().Name;
                // The checked and saved name is "DistributeVerticallyCmd". If Initializer throws,
                // SaveName is skipped and the exception passes to Revit.
                if (!LicenseUtils.CheckClassName(className))
                    return Result.Cancelled;

                var methods = new AlignLib();
                var results = methods.Initializer(commandData, ref message, AlignType.Vertically);
                LicenseUtils.SaveName(className);
                return results;
            }
        }
    }
}
