/*
 * Revit external command run with manual transactions: inside an AssemblyLoader scope it checks
 * LicenseUtils.Locked for its own class name, builds a CreateTitleViewModel from the command data
 * and calls LicenseUtils.GhiLogCode.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ads;


namespace Ads
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CreateTitleCmd : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                // When Locked returns false the command returns Cancelled before any view model is
                // built; otherwise it returns Succeeded once the using block has disposed the
                // loader.
                if (!LicenseUtils.Locked(this.GetType().Name))
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }
                var uiapp = commandData.Application;
                var uidoc = uiapp.ActiveUIDocument;
                var app = uiapp.Application;
                var doc = uidoc.Document;

                CreateTitleViewModel manage = new CreateTitleViewModel(commandData);
                LicenseUtils.GhiLogCode(this.GetType().Name);


            }
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
