using System.Linq;
using Ads;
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
        }
    }
}
