// Stand-in for the bank-transfer QR service (VietQR) that the donate window asks (HttpUrls.BankQr): the QR text of
// the transfer (EMVCo form: account, name, amount, message, CRC) is computed from the request.
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Script.Serialization;

namespace AToolAccountService
{
    public partial class AccountServer
    {
        private static string BankQrAnswer(string path, byte[] body)
        {
            if (path != "/bank/qr") return null;
            var json = new JavaScriptSerializer();
            var request = json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body));
            string Field(string key) => request.TryGetValue(key, out var value) ? Convert.ToString(value) : "";
            string Tag(string id, string value) => id + value.Length.ToString("00") + value;
            var bank = Field("acqId").PadLeft(6, '0');
            var account = Tag("00", "A000000727") + Tag("01", Tag("00", bank) + Tag("01", Field("accountNo"))) + Tag("02", "QRIBFTTA");
            var qr = Tag("00", "01") + Tag("01", "12") + Tag("38", account) + Tag("53", "704") + Tag("54", Field("amount")) +
                     Tag("58", "VN") + Tag("59", Field("accountName")) + Tag("62", Tag("08", Field("addInfo"))) + "6304";
            var crc = 0xFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(qr))
            {
                crc ^= b << 8;
                for (var i = 0; i < 8; i++) crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return json.Serialize(new Dictionary<string, object>
            {
                ["code"] = "00",
                ["desc"] = $"VietQR: {Field("amount")} VND to {Field("accountName")} ({Field("accountNo")}), \"{Field("addInfo")}\"",
                ["data"] = new Dictionary<string, object> { ["accountName"] = Field("accountName"), ["qrCode"] = qr + crc.ToString("X4") }
            });
        }
    }
}
