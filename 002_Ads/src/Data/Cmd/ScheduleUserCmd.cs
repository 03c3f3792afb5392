using System.Collections.ObjectModel;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>Opens the tool-usage schedule of the accounts of the signed-in user's business.</summary>
    [Transaction(TransactionMode.Manual)]
    public class ScheduleUserCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var business = HttpAccUtils.EmailExisted(AConstraint.GetValueInfo(InfoEnum.Email));
            if (business == null || !business.IsExisted)
            {
                message = "No business account.";
                return Result.Failed;
            }
            var accounts = new ObservableCollection<AccountBusinessExtension>(
                business.AllEmails.Select(email => new AccountBusinessExtension(email, email == business.EmailAdmin)));
            new ScheduleUserWindow(new ScheduleUserViewModel(accounts)).ShowDialog();
            return Result.Succeeded;
        }
    }
}
