using System.Collections.ObjectModel;
using MaterialDesignThemes.Wpf;
using RestSharp;

namespace Ads
{
    /// <summary>Donation by bank transfer: the banks, the amount and message, and the transfer request sent for a QR code.</summary>
    public class AToolDonateViewModel : ViewModelBase
    {
        public ObservableCollection<BankExtension> Banks { get; } = new ObservableCollection<BankExtension>(BankLib.GetAllBankExtension());

        public string Money { get; set; }

        public string Message { get; set; }

        /// <summary>The transfer to the account the window shows (and copies).</summary>
        internal ApiRequest BuildRequest()
        {
            return new ApiRequest
            {
                accountNo = 111122223333,
                accountName = "TRAN VAN MINH",
                amount = int.TryParse(Money, out var amount) ? amount : 0,
                addInfo = Message ?? "",
                format = "text",
                template = "compact"
            };
        }

        /// <summary>Sends the request to HttpUrls.BankQr and shows the answer.</summary>
        public void SendInfo(Snackbar snack)
        {
            var request = new RestRequest(Method.POST).AddJsonBody(BuildRequest());
            var response = new RestClient(HttpUrls.BankQr).Execute<ApiResponse>(request).Data;
            snack.MessageQueue?.Enqueue(response?.desc ?? AToolLanguage.GetString("Error"));
        }
    }
}
