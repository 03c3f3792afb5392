/*
 * Revit external command that opens the settings dialog, plus TaoVuaTratSetting, a plain holder
 * for the chosen wall and floor type names and two flags. Inside an AssemblyLoader scope, Execute
 * checks the license under the class name and returns Cancelled if the check fails. Otherwise it
 * builds the view model from the active UI document, shows the window modally, and logs usage once
 * the window closes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
namespace Ads;

public class TaoVuaTratSetting
{
    public string SelectedWallTypeName { get; set; }
    public string SelectedFloorTypeName { get; set; }
    public bool AutoEditWallFloor { get; set; }
    public bool ShowWallFloor { get; set; }
}

/// <summary>
/// Manual mode means Revit opens no transaction for the command; any model change must start its
/// own.
/// </summary>
[Transaction(TransactionMode.Manual)]
public class SettingVuaTratCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        using (var _ = new AssemblyLoader())
        {
            if (!LicenseUtils.CheckLicense(this.GetType().Name))
                return Result.Cancelled;
            var uiApp = commandData.Application;
            var uiDoc = uiApp.ActiveUIDocument;

            SettingVuaTratViewModel viewModel = new SettingVuaTratViewModel(uiDoc);
            SettingVuaTratWindow newWindow = new SettingVuaTratWindow(viewModel);
            newWindow.ShowDialog();
            LicenseUtils.SendLog(this.GetType().Name);
            return Result.Succeeded;
        }
    }
}
