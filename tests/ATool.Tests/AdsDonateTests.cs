using System;
using System.Linq;
using Ads;
using AToolAccountService;
using RestSharp;
using Xunit;

namespace ATool.Tests
{
    /// <summary>The donate window's view model (AToolDonateCmd).</summary>
    public class AdsDonateTests
    {
        [Fact]
        public void TheTransferRequestCarriesTheAccountAmountAndMessage()
        {
            var viewModel = new AToolDonateViewModel { Money = "50000", Message = "Cam on" };

            var request = viewModel.BuildRequest();

            Assert.Equal((111122223333L, "TRAN VAN MINH", 50000, "Cam on"), (request.accountNo, request.accountName, request.amount, request.addInfo));
            Assert.Equal("Menu", viewModel.Banks.First().Name);

            // what SendInfo (its Snackbar is WPF) asks the QR service and shows
            using (var server = new AccountServer())
            {
                Environment.SetEnvironmentVariable("ATOOL_SERVER", server.Url);
                var answer = new RestClient(HttpUrls.BankQr).Execute<ApiResponse>(new RestRequest(Method.POST).AddJsonBody(request)).Data;
                Environment.SetEnvironmentVariable("ATOOL_SERVER", null);
                Assert.Equal("VietQR: 50000 VND to TRAN VAN MINH (111122223333), \"Cam on\"", answer.desc);
                Assert.Contains("540550000", answer.data.qrCode);
            }
        }
    }
}
