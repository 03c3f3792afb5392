using Ads.SettingViews.SettingBusinessThemeViews;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens the business theme window for the signed-in user's business.</summary>
    [Transaction(TransactionMode.Manual)]
    public class SettingBusinessThemeCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var business = HttpAccUtils.EmailExisted(AConstraint.GetValueInfo(InfoEnum.Email));
            if (business == null || !business.IsExisted)
            {
                message = "No business account.";
                return Result.Failed;
            }
            var viewModel = new SettingBusinessThemeViewModel(business, null);
            var window = new SettingBusinessThemeWindow(viewModel);
            viewModel.AToolAccountWindow = window;
            window.ShowDialog();
            return Result.Succeeded;
        }
    }
}
