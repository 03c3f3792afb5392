using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads;

/// <summary>Starts the door/window legend: brings in the legend template, then opens the window.</summary>
[Transaction(TransactionMode.Manual)]
public class DoorWinLegendCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        if (!LicenseUtils.CheckRemainingTime(GetType().Name)) return Result.Cancelled;
        var uiDoc = commandData.Application.ActiveUIDocument;
        if (!TplFamilyUtils.ftc(uiDoc.Document)) return Result.Cancelled;
        new DoorWinLegendWindow(new DoorWinLegendViewModel(uiDoc)).ShowDialog();
        LicenseUtils.UpdateExecutionStat(GetType().Name);
        return Result.Succeeded;
    }
}
