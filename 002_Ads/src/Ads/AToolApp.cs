using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>What must run when Revit starts: the company's theme is applied (LoadTheme), the document-tab colouring reads ColorTab.setting and follows view changes.</summary>
    public class AToolApp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            LoadTheme.LoadCustomThemeWPF();
            ColorTabSettingLib.GetAppSetting();
            application.ViewActivated += (sender, e) =>
                ColorTabFilesUtils.ColorTabFilesEvent(sender as UIApplication, e.CurrentActiveView?.Document);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application) => Result.Succeeded;
    }
}
