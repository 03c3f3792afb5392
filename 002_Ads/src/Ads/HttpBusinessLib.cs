using Newtonsoft.Json;
using System;
using System.Runtime;

namespace Ads
{
    public static class HttpBusinessLib
    {
        /// <summary>
        /// Kiểm tra dữ liệu nhận từ API thành công hay chưa
        /// </summary>
        internal static bool boolGetInfoFromSever { get; set; } = false;

        /// <summary>
        /// Gửi id phần mềm về mã server và nhận về 1 object thông tin của phần mềm đó
        /// </summary>
        /// <param name="id">Id của phần mềm muốn check</param>
        /// <returns>Object thông tin phần mềm theo id</returns>
        internal static BusinessThemeExtension CheckBusinessThemeExtension(string id)
        {
            BusinessThemeExtension result = null;
            try
            {
                string parameter = $"{AText.c176}{id}";
                string receiveResult =
                    HttpUtils.HttpPost(HttpUrls.CheckBusinessThemeExtension, parameter, 15);

                if (receiveResult.Equals(AText.c170))
                {
                    boolGetInfoFromSever = false;
                    result = null;
                }
                else if (!string.IsNullOrEmpty(receiveResult) && !receiveResult.Equals(AText.c170))
                {
                    result = JsonConvert.DeserializeObject<BusinessThemeExtension>(receiveResult);
                    boolGetInfoFromSever = true;
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Hàm cập nhật dữ liệu phần mềm lên trên mã
        /// </summary>
        /// <param name="id">Id phần mềm muốn cập nhật</param>
        /// <param name="companyName">Tên công ty cần cập nhật</param>
        /// <param name="color">Mã Hex màu cần cập nhật</param>
        /// <param name="codeUpdate">Mã code phiên bản cập nhật</param>
        /// <param name="active">Trạng thái có hay không</param>
        /// <returns></returns>
        internal static bool UpdateBusinessThemeExtension(string id, string companyName, string color, string codeUpdate, bool active)
        {
            bool result = false;
            try
            {
                string parameter = "" +
                    AText.c176 + System.Net.WebUtility.UrlEncode(id) +
                    AText.c177 + System.Net.WebUtility.UrlEncode(companyName) +
                    AText.c178 + System.Net.WebUtility.UrlEncode(color) +
                    AText.c179 + System.Net.WebUtility.UrlEncode(codeUpdate) +
                    AText.c180 + ((active == true) ? "1" : "0");
                string receiveResult =
                    HttpUtils.HttpPost(HttpUrls.UpdateBusinessThemeExtension, parameter, 15);

                if (receiveResult.Equals("1"))
                    result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Hàm cập nhật giao diện phần mềm tiện ích lên trên mã
        /// </summary>
        /// <param name="businessInfoId">Id định danh của phần mềm</param>
        /// <param name="toolName">Tên công ty cần cập nhật</param>
        /// <param name="colorHex">Mã Hex màu cần cập nhật</param>
        /// <param name="codeUpdate">Mã code phiên bản cập nhật</param>
        /// <param name="active">Trạng thái có hay không</param>
        /// <returns></returns>
        public static bool UpdateNewCompanyUi(string businessInfoId, string toolName, string colorHex, string codeUpdate, bool active)
        {
            bool result = false;
            try
            {
                string parameter = "" +
                    AText.c176 + System.Net.WebUtility.UrlEncode(businessInfoId) +
                    AText.c177 + System.Net.WebUtility.UrlEncode(toolName) +
                    AText.c178 + System.Net.WebUtility.UrlEncode(colorHex) +
                    AText.c179 + System.Net.WebUtility.UrlEncode(codeUpdate) +
                    AText.c180 + ((active == true) ? "1" : "0");
                string receiveResult =
                    HttpUtils.HttpPost(HttpUrls.UpdateNewCompanyUi, parameter, 15);

                if (receiveResult.Equals("1"))
                    result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
