using System.Collections.ObjectModel;

namespace Ads
{
    /// <summary>The account window's rows: the signed-in user, then the licence type, expiry and usage the account server keeps.</summary>
    public class AToolAccountViewModel : ViewModelBase
    {
        public ObservableCollection<AccountInfoExtension> AccountInfos { get; } = new ObservableCollection<AccountInfoExtension>();

        public AToolAccountViewModel()
        {
            if (!AConstraint.IsSignedIn()) return;
            var email = AConstraint.GetInfo(InfoEnum.Email);
            Add(InfoEnum.UserName, AConstraint.GetInfo(InfoEnum.UserName), "Account");
            Add(InfoEnum.Email, email, "Email");
            Add(InfoEnum.Phone, AConstraint.GetInfo(InfoEnum.Phone), "Phone");
            Add(InfoEnum.LicenseStatus, HttpAccUtils.GetAccountInfo(email, InfoEnum.LicenseStatus), "License");
            Add(InfoEnum.ExpirationDate, HttpAccUtils.GetAccountInfo(email, InfoEnum.ExpirationDate), "CalendarClock");
            Add(InfoEnum.NumberOfUsed, HttpAccUtils.GetAccountInfo(email, InfoEnum.NumberOfUsed), "Counter");
        }

        private void Add(InfoEnum info, string value, string icon)
        {
            AccountInfos.Add(new AccountInfoExtension(AToolLanguage.GetString(info.ToString()), value, icon));
        }
    }
}
