using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using Path = System.IO.Path;
using Size = System.Drawing.Size;

namespace Ads
{
    public static class GetImageFamilyType
    {
        internal static string SaveImageTypeToPNG(this Document doc, ElementType type, int sizePx, string folderpath)
        {
            try
            {
                string path = Path.Combine(folderpath, string.Join("_", type.Name.Split(Path.GetInvalidFileNameChars())) + ".jpg");
                Size sz = new Size(sizePx, sizePx);
                Bitmap bi = type.GetPreviewImage(sz);
                bi.Save(path, ImageFormat.Jpeg);
                return path;
            }
            catch
            {
                return null;
            }
        }

        internal static System.Windows.Media.Imaging.BitmapFrame LoadImagePreviewBitmapFrame(this Document doc, ElementType type, int sizePx, string folderpath)
        {
            string path = SaveImageTypeToPNG(doc, type, sizePx, folderpath);
            if(path != null)
            {
                return BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            else
            {
                return null;
            }
        }

        internal static System.Windows.Media.Imaging.BitmapFrame LoadBitmapFrame(this string path)
        {
            try
            {
                if (path != null)
                {
                    return BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        internal static System.Windows.Media.Imaging.BitmapImage LoadBitmapImage(this string path)
        {
            try
            {
                if (path != null)
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri(path); // Đường dẫn đến file hình ảnh (PNG hoặc JPEG)
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                    return bitmapImage;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        internal static string GetPreviewImagePath(this Document doc, ElementType type, int sizePx, string folderpath)
		{
            try
            {
                return "";
            }
            catch
            {
                return null;
            }
        }
    }
}
