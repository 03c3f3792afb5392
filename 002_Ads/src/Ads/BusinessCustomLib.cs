using Newtonsoft.Json;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Ads
{
    internal static class BusinessCustomLib
    {
        /// <summary>
        /// Kiểm tra chuỗi đã cho có giống chuỗi "1" hay không
        /// </summary>
        /// <param name="value">Chuỗi truyền vào kiểm tra</param>
        /// <returns></returns>
        internal static bool IsEqual(this string value)
        {
            return value == "1";
        }

        /// <summary>
        /// Hàm dùng để copy resouce từ thư mục này sang resource thư mục khác, nguồn bên kia sẽ được đổi tên thành tên theo ý muốn
        /// </summary>
        /// <param name="sourceLanguagesDir">Nguồn bên này muốn copy</param>
        /// <param name="targetBusinessDir">Đích đến bên kia muốn copy vào</param>
        /// <param name="newToolName">Tên mong muốn thay thế bên nguồn</param>
        public static void CopyAndReplaceToolName(string sourceLanguagesDir, string targetBusinessDir, string newToolName)
        {   
            string languagesFolder = Path.Combine(targetBusinessDir, AText.c057);

            if (Directory.Exists(languagesFolder))
                Directory.Delete(languagesFolder, true);


            CopyDirectory(sourceLanguagesDir, languagesFolder);

            // Xoá file ToolName.xml nếu có
            string toolNameFile = Path.Combine(languagesFolder, AText.c058);
            if (File.Exists(toolNameFile))
            {
                File.Delete(toolNameFile);
            }

            // Đổi tên trong các file XML còn lại
            foreach (var file in Directory.GetFiles(languagesFolder, AText.c059))
            {
                ReplaceTextInsideXmlValues(file, AText.c060, newToolName);
            }
        }

        /// <summary>
        /// Thay thế giá trị bên trong file xem có thay thế mong muốn hay không
        /// </summary>
        /// <param name="filePath">Đường dẫn của file</param>
        /// <param name="oldText">Chuỗi text muốn thay thế</param>
        /// <param name="newText">Chuỗi text mong muốn</param>
        private static void ReplaceTextInsideXmlValues(string filePath, string oldText, string newText)
        {
            var xmlDoc = XDocument.Load(filePath);

            foreach (var element in xmlDoc.Descendants(AText.c061))
            {
                if (!string.IsNullOrEmpty(element.Value) && element.Value.Contains(oldText))
                {
                    element.Value = element.Value.Replace(oldText, newText);
                }
            }

            xmlDoc.Save(filePath);
        }

        /// <summary>
        /// Hàm copy thư mục từ đường dẫn bên nguồn sang bên trong địa chỉ đích
        /// </summary>
        /// <param name="sourceDir">Thư mục nguồn</param>
        /// <param name="destDir">Thư mục đích đến</param>
        private static void CopyDirectory(string sourceDir, string destDir)
        {
            Directory.CreateDirectory(destDir);

            foreach (var file in Directory.GetFiles(sourceDir))
            {
                string dest = Path.Combine(destDir, Path.GetFileName(file));
                File.Copy(file, dest, true);
            }

            foreach (var dir in Directory.GetDirectories(sourceDir))
            {
                string dest = Path.Combine(destDir, Path.GetFileName(dir));
                CopyDirectory(dir, dest);
            }
        }

        /// <summary>
        /// Trả ra địa chỉ Resources có token hiện tại
        /// </summary>
        internal static AConstraint _aCs = new AConstraint(null);

        /// <summary>
        /// Trả ra địa chỉ mặc định của thư mục Business chứa các file đã tách riêng ra
        /// </summary>
        internal static string _consBusinessPath = Path.Combine(_aCs.ResourcesFolder, AText.c062);
    }
}
