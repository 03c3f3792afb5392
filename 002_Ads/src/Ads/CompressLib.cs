using System;
using System.IO;
using System.IO.Compression;

namespace Ads
{
    internal static class CompressLib
    {
        /// <summary>
        /// Nén folder Business hiện có thành zip
        /// </summary>
        /// <returns>Đường dẫn file zip</returns>
        internal static string CompressBusinessFolderInResources()
        {
            // Đường dẫn đến thư mục BusinessTheme trong địa chỉ Resource
            string targetDir = Path.Combine(BusinessCustomLib._consBusinessPath, AText.c070);

            // Đường dẫn file zip tương ứng trong địa đó
            string zipPath = Path.Combine(BusinessCustomLib._consBusinessPath, AText.c071);

            if (!Directory.Exists(targetDir))
            {
                return zipPath;
            }

            // Xoá file zip nếu đã tồn tại
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }

            // Nén thư mục BusinessTheme thành file BusinessTheme.zip
            try
            {
                ZipFile.CreateFromDirectory(targetDir, zipPath, CompressionLevel.Optimal, includeBaseDirectory: false);
            }
            catch (Exception)
            {
                File.Delete(zipPath);
                return zipPath;
            }

            // Xoá thư mục BusinessTheme sau khi nén xong
            try
            {
                Directory.Delete(targetDir, true);
            }
            catch (Exception)
            {

            }
            return zipPath;
        }
    }
}
