/*
 * Recolors the images found at the top level of a folder toward one target color and writes them,
 * under the same names, into an output folder. Subfolders are copied across without being
 * recolored. ApplyFullHexToneToFolder copies files named in the shared, settable ExcludeFileNames
 * list unchanged and sends every other image to ApplyToneWithLockBits. That method keeps
 * transparent, pure-white and near-gray or palette-like pixels (IsExcludedColor, ColorDistance),
 * and maps the rest onto the target color by gray level. The target first passes through
 * MakeColorMuchLighter and ColorFromHsl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;

namespace Ads
{
    internal static class IconColorLib 
    {
        internal static bool IsHexColor(this string hex)
        {
            // Throws ArgumentNullException for a null hex, as Regex.IsMatch does for null input.
            return System.Text.RegularExpressions.Regex.IsMatch(hex, AText.c171);
        }

        /// <summary>
        /// Nhận màu từ người dùng và đổi tông toàn bộ ảnh trong thư mục
        /// </summary>
        /// <param name="inputFolder"></param>
        /// <param name="outputFolder"></param>
        /// <param name="hexColor"></param>
        public static void ApplyFullHexToneToFolder(
            string inputFolder,
            string outputFolder,
            string hexColor)
        {
            // A missing input folder stops everything before the output folder is created.
            if (!Directory.Exists(inputFolder))
            {
                MessageBox.Show(AText.c172);
                return;
            }

            Directory.CreateDirectory(outputFolder);
            // Adding the leading '#' lets ColorTranslator.FromHtml read "FF0000" as "#FF0000".
            if (!hexColor.StartsWith("#"))
            {
                hexColor = "#" + hexColor;
            }

            Color targetColor = ColorTranslator.FromHtml(hexColor);

            // Only the top level is recolored; subfolders are handled by the copy loop further
            // down.
            string[] pngFiles = Directory.GetFiles(inputFolder, AText.c181, SearchOption.TopDirectoryOnly);//chỉ lấy theo cấp cha
            foreach (string file in pngFiles)
            {
                // The try is per file, so one unreadable image is reported and the remaining files
                // are still processed.
                try
                {
                    string fileName = Path.GetFileName(file);

                    // ✅ Nếu là file cần loại bỏ → copy nguyên gốc
                    if (ExcludeFileNames != null &&
                        ExcludeFileNames.Any(name => string.Equals(name, fileName, StringComparison.OrdinalIgnoreCase)))
                    {
                        // File names are matched without regard to case, and a match is copied
                        // byte for byte, overwriting any file of that name in the output.
                        string passThroughPath = Path.Combine(outputFolder, fileName);
                        File.Copy(file, passThroughPath, true);
                        continue;
                    }

                    // The output bitmap is always 32bpp ARGB whatever the source format, so the
                    // pixel loop can treat both bitmaps as four bytes per pixel.
                    using (Bitmap original = new Bitmap(file))
                    using (Bitmap toned = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb))
                    {
                        // Copying the DPI keeps the recolored PNG at the same physical size as the
                        // source.
                        toned.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                        ApplyToneWithLockBits(original, toned, targetColor);

                        string outputPath = Path.Combine(outputFolder, fileName);
                        toned.Save(outputPath, ImageFormat.Png);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(AText.c182 + file + AText.c186 + ex.Message);
                }
            }

            // Copy các thư mục con
            foreach (string subDir in Directory.GetDirectories(inputFolder, "*", SearchOption.TopDirectoryOnly))//Chỉ lấy theo cấp cha
            {
                string subDirName = Path.GetFileName(subDir);
                string destSubDir = Path.Combine(outputFolder, subDirName);
                CopyDirectory(subDir, destSubDir);
            }
        }

        /// <summary>
        /// Hàm xử lí thay đổi màu theo Pixel
        /// </summary>
        /// <param name="original"></param>
        /// <param name="toned"></param>
        /// <param name="targetColor"></param>
        private static void ApplyToneWithLockBits(Bitmap original, Bitmap toned, Color targetColor)
        {
            // With a multiplier of 1.0 the lightness is unchanged, so this is an HSL round trip;
            // truncation in ColorFromHsl may lower a channel by one.
            targetColor = MakeColorMuchLighter(targetColor, 1.0f);
            int width = original.Width;
            int height = original.Height;

            Rectangle rect = new Rectangle(0, 0, width, height);
            // Format32bppArgb stores each pixel in memory as B, G, R, A, which is the byte order
            // the loop below reads and writes.
            BitmapData srcData = original.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dstData = toned.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            // For 32bpp the stride has no padding, so stepping by 4 visits exactly every pixel.
            // Math.Abs covers a bottom-up (negative) stride.
            int bytes = Math.Abs(srcData.Stride) * height;
            byte[] srcPixels = new byte[bytes];
            byte[] dstPixels = new byte[bytes];

            Marshal.Copy(srcData.Scan0, srcPixels, 0, bytes);
            // The source is unlocked once its bytes are copied; the destination stays locked until
            // the result is written back.
            original.UnlockBits(srcData);

            for (int i = 0; i < bytes; i += 4)
            {
                byte b = srcPixels[i];
                byte g = srcPixels[i + 1];
                byte r = srcPixels[i + 2];
                byte a = srcPixels[i + 3];

                Color pixel = Color.FromArgb(a, r, g, b);

                // Fully transparent pixels become all-zero bytes, whatever color they held.
                if (a == 0)
                {
                    dstPixels[i] = 0;
                    dstPixels[i + 1] = 0;
                    dstPixels[i + 2] = 0;
                    dstPixels[i + 3] = 0;
                    continue;
                }

                bool isPureWhite = r == 255 && g == 255 && b == 255;
                if (
                    isPureWhite ||
                    IsExcludedColor(pixel)
                )
                {
                    dstPixels[i] = b;
                    dstPixels[i + 1] = g;
                    dstPixels[i + 2] = r;
                    dstPixels[i + 3] = a;
                    continue;
                }

                // The weights sum to 1, so gray stays between 0 and 255. The blend runs from
                // (100,100,100) at black to the target color at white. For target (0,120,255) and
                // gray 128, the factor is about 0.502, giving R 49, G 110 and B 177. Alpha is
                // kept.
                int gray = (int)(r * 0.3 + g * 0.59 + b * 0.11);

                double factor = gray / 255.0;
                int newR = Clamp((int)(targetColor.R * factor + (1 - factor) * 100));
                int newG = Clamp((int)(targetColor.G * factor + (1 - factor) * 100));
                int newB = Clamp((int)(targetColor.B * factor + (1 - factor) * 100));

                dstPixels[i] = (byte)newB;
                dstPixels[i + 1] = (byte)newG;
                dstPixels[i + 2] = (byte)newR;
                dstPixels[i + 3] = a;
            }

            Marshal.Copy(dstPixels, 0, dstData.Scan0, bytes);
            toned.UnlockBits(dstData);
        }

        /// <summary>
        /// Hàm so sánh để xác định màu muống thay đổi hoặc không
        /// </summary>
        /// <param name="pixel"></param>
        /// <returns></returns>
        private static bool IsExcludedColor(Color pixel)
        {
            // A near-neutral pixel (channel spread of 10 or less) with every channel above 50 is
            // kept. Darker grays such as (30,30,30) fall through to the palette check, are about
            // 100 away from every palette entry, and so get recolored.
            int max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
            int min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
            if (max - min <= 10)
            {
                if (pixel.R > 200 && pixel.G > 200 && pixel.B > 200) return true;
                if (pixel.R > 50 && pixel.G > 50 && pixel.B > 50) return true;
            }

            // So sánh gần giống
            Color[] excludeColors = new Color[]
            {
                Color.FromArgb(69, 90, 100),
                Color.FromArgb(96, 125, 139), //607d8b
                Color.FromArgb(255, 0, 0),
                Color.FromArgb(0xFA, 0x52, 0x52),
                Color.FromArgb(255, 105, 180),
                Color.FromArgb(67, 160, 71),
                Color.FromArgb(52, 152, 219)
            };
            // A pixel closer than 80 to any palette color is kept. For example, (240,10,10) is
            // about 20.6 from pure red.
            foreach (var exc in excludeColors)
            {
                if (ColorDistance(pixel, exc) < 80) return true;
            }

            return false;
        }

        /// <summary>
        /// Xác định khoảng cách màu RGB
        /// </summary>
        /// <param name="c1">Màu1</param>
        /// <param name="c2">Màu2</param>
        /// <returns></returns>
        private static double ColorDistance(Color c1, Color c2)
        {
            // Plain Euclidean RGB distance that ignores alpha; the largest possible value is about
            // 441.7.
            int dr = c1.R - c2.R;
            int dg = c1.G - c2.G;
            int db = c1.B - c2.B;
            return Math.Sqrt(dr * dr + dg * dg + db * db);
        }

        /// <summary>
        /// Thực hiện copy khi biến đổi ảnh xong
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="destinationDir"></param>
        private static void CopyDirectory(string sourceDir, string destinationDir)
        {
            // Recursive copy that overwrites existing files; nothing inside subfolders is
            // recolored.
            Directory.CreateDirectory(destinationDir);

            foreach (string file in Directory.GetFiles(sourceDir))
            {
                string destFile = Path.Combine(destinationDir, Path.GetFileName(file));
                File.Copy(file, destFile, true);
            }

            foreach (string dir in Directory.GetDirectories(sourceDir))
            {
                string destDir = Path.Combine(destinationDir, Path.GetFileName(dir));
                CopyDirectory(dir, destDir);
            }
        }

        /// <summary>
        /// Keeps computed channels inside the byte range before they are cast.
        /// </summary>
        private static int Clamp(int val) => Math.Max(0, Math.Min(255, val));

        /// <summary>
        /// Tăng độ sáng màu gốc theo bội số (2.0f = sáng 2 lần)
        /// </summary>
        public static Color MakeColorMuchLighter(Color color, float multiply = 2.0f)
        {
            // Hue is in degrees (0 to 360), while saturation and brightness are the HSL values
            // from 0 to 1.
            float hue = color.GetHue();
            float saturation = color.GetSaturation();
            float brightness = color.GetBrightness();

            // With the default multiplier of 2, a lightness of 0.4 becomes 0.8; anything from 0.5
            // up is clamped to 1, which is white.
            brightness *= multiply;
            if (brightness > 1.0f) brightness = 1.0f; // Giới hạn không vượt quá 100%

            return ColorFromHsl(hue, saturation, brightness, color.A);
        }

        /// <summary>
        /// Hàm chuyển từ mã hue sang mã màu RGB
        /// </summary>
        public static Color ColorFromHsl(float hue, float saturation, float lightness, int alpha = 255)
        {
            // Chroma c, second component x and offset m follow the standard HSL conversion. For
            // hue 0, saturation 1 and lightness 0.5, this gives c=1, x=0, m=0, which is (255,0,0).
            float c = (1 - Math.Abs(2 * lightness - 1)) * saturation;
            float x = c * (1 - Math.Abs((hue / 60) % 2 - 1));
            float m = lightness - c / 2;

            float r = 0, g = 0, b = 0;

            // Six 60-degree sectors decide which channel gets c and which gets x; a hue of 360 or
            // more lands in the last branch.
            if (hue < 60)
            { r = c; g = x; b = 0; }
            else if (hue < 120)
            { r = x; g = c; b = 0; }
            else if (hue < 180)
            { r = 0; g = c; b = x; }
            else if (hue < 240)
            { r = 0; g = x; b = c; }
            else if (hue < 300)
            { r = x; g = 0; b = c; }
            else
            { r = c; g = 0; b = x; }

            int R = Clamp((int)((r + m) * 255));
            int G = Clamp((int)((g + m) * 255));
            int B = Clamp((int)((b + m) * 255));

            return Color.FromArgb(alpha, R, G, B);
        }

        /// <summary>
        /// Khai báo danh sách các file png cần loại bỏ, giữ lại màu
        /// </summary>
        public static List<string> ExcludeFileNames { get; set; } = new List<string>
        {
            AText.c188,
            AText.c191,
            AText.c193
        };
    }
}
