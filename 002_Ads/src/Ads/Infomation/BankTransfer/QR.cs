/*
 * Three property bags with no behaviour of their own. ApiRequest holds the fields of an outgoing
 * request: an account number and name, a bank id, a whole-number amount, extra info, and format
 * and template strings. ApiResponse holds a code, a description and a nested Data with an account
 * name and two QR strings.
 */
using RestSharp;

namespace Ads
{
    public class ApiRequest
    {
        public long accountNo { get; set; }
        public string accountName { get; set; }
        public int acqId { get; set; }
        public int amount { get; set; }
        public string addInfo { get; set; }
        public string format { get; set; }
        public string template { get; set; }
    }

    public class Data
    {
        public int acpId { get; set; }
        public string accountName { get; set; }
        public string qrCode { get; set; }
        public string qrDataURL { get; set; }
    }

    public class ApiResponse
    {
        public string code { get; set; }
        public string desc { get; set; }
        public Data data { get; set; }
    }
}
