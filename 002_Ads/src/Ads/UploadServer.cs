using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace Ads
{
    internal static class UploadServer
    {
        /// <summary>
        /// Tạo 1 tác vụ để upload thư mục lên server
        /// </summary>
        /// <param name="path"></param>
        /// <param name="idCompany"></param>
        /// <returns></returns>
        internal static async Task<bool> UploadFolder(string path, string idCompany)
        {
            bool result = false;
            if (File.Exists(path))
            {
                string uploadUrl = HttpUrls.UploadBusinessThemeExtension;

                using (var client = new HttpClient())
                {
                    using (var content = new MultipartFormDataContent())
                    {
                        // Thêm field Id vào form data
                        content.Add(new StringContent(idCompany), "IdCompany");

                        // Thêm file vào form data
                        var fileStream = File.OpenRead(path);
                        content.Add(new StreamContent(fileStream), "zip_file", "Server.zip");

                        // Gửi POST request
                        HttpResponseMessage response = await client.PostAsync(uploadUrl, content);

                        // Kiểm tra kết quả
                        if (response.IsSuccessStatusCode)
                        {
                            string resultString = await response.Content.ReadAsStringAsync();
                            if (resultString.Equals("Thành công."))
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
