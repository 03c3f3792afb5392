using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;

namespace Ads
{
    internal static class LogoChangeLib
    {
        /// <summary>
        /// Chuyển file cũ sang file mới và xoá file cũ
        /// </summary>
        private static void MoveFileOverwrite(string sourceFile, string destFile)
        {
            if (File.Exists(destFile))
                File.Delete(destFile);  // Xoá nếu đích đã tồn tại

            File.Move(sourceFile, destFile);  // Move nguyên file (bao gồm cả việc xóa nguồn)
        }

        /// <summary>
        /// Hàm gọi nhiều logo để thay đổi
        /// </summary>
        /// <param name="logo1">Lodo16x16</param>
        /// <param name="logo2">Logo Panner</param>
        /// <param name="logo3">Logo về</param>
        internal static void ChangeManyLogo(string logo1, string logo2, string logo3)
        {
            try
            {
                string tempFolderPath = Path.Combine(BusinessCustomLib._consBusinessPath, AText.c070);

                string sourceLogoBy16x16_96dpi = Path.Combine(tempFolderPath, AText.c073);
                string sourceLogoBy32x32_96dpi = Path.Combine(tempFolderPath, AText.c074);
                string sourceLogoBy200x200_96dpi = Path.Combine(tempFolderPath, AText.c075);
                string sourceLogoBy200x200_17dpi = Path.Combine(tempFolderPath, AText.c076);
                string sourceLogoBy200x200_72dpi = Path.Combine(tempFolderPath, AText.c077);

                // 1. Tạo thư mục ImagesHexTone nếu chưa có
                string imagesHexToneFolder = Path.Combine(tempFolderPath, AText.c072);
                Directory.CreateDirectory(imagesHexToneFolder);

                LogoRessizer(logo1, sourceLogoBy16x16_96dpi, 16, 16, 96);
                LogoRessizer(logo1, sourceLogoBy32x32_96dpi, 32, 32, 96);
                LogoRessizer(logo1, sourceLogoBy200x200_96dpi, 200, 200, 96);
                LogoRessizer(logo2, sourceLogoBy200x200_17dpi, 200, 200, 17);
                LogoRessizer(logo3, sourceLogoBy200x200_72dpi, 200, 200, 72);

                // 2. Ghi đè từng file vào thư mục gốc
                MoveFileOverwrite(sourceLogoBy16x16_96dpi, Path.Combine(imagesHexToneFolder, AText.c073));
                MoveFileOverwrite(sourceLogoBy32x32_96dpi, Path.Combine(imagesHexToneFolder, AText.c074));
                MoveFileOverwrite(sourceLogoBy200x200_96dpi, Path.Combine(imagesHexToneFolder, AText.c075));
                MoveFileOverwrite(sourceLogoBy200x200_17dpi, Path.Combine(imagesHexToneFolder, AText.c076));
                MoveFileOverwrite(sourceLogoBy200x200_72dpi, Path.Combine(imagesHexToneFolder, AText.c077));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                   AText.c078 + ex.Message,
                   AText.c079,
                   System.Windows.Forms.MessageBoxButtons.OK,
                   System.Windows.Forms.MessageBoxIcon.Error
               );
            }
        }

        /// <summary>
        /// Hàm thay đổi resolution(dpi) của logo
        /// </summary>
        /// <param name="sourceLogoPath">Đường dẫn logo nguồn</param>
        /// <param name="targetLogoPath">Đường dẫn đích</param>
        /// <param name="pxWidth">Kích cỡ chiều rộng mong muốn</param>
        /// <param name="pxHeight">Kích cỡ chiều cao mong muốn</param>
        /// <param name="dpi">Độ phân giải mong muốn</param>
        /// <returns></returns>
        internal static string LogoRessizer(string sourceLogoPath, string targetLogoPath, double pxWidth, double pxHeight, double dpi)
        {
            using (Image img = Image.FromFile(sourceLogoPath))
            {
                int finalWidth = (int)Math.Round(pxWidth);
                int finalHeight = (int)Math.Round(pxHeight);

                using (Bitmap newImg = new Bitmap(finalWidth, finalHeight))
                {
                    newImg.SetResolution((float)dpi, (float)dpi);

                    using (Graphics graphics = Graphics.FromImage(newImg))
                    {
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.SmoothingMode = SmoothingMode.HighQuality;
                        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        graphics.Clear(Color.Transparent);
                        graphics.DrawImage(img, 0, 0, finalWidth, finalHeight);
                    }
                    newImg.Save(targetLogoPath, ImageFormat.Png);
                }
            }
            return targetLogoPath;
        }
    }
}
