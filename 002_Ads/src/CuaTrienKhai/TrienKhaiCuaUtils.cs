using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>Views of the document (door detailing): templates, and a view by its name.</summary>
    public static partial class ViewUtils
    {
        public static List<View> GetAllViewTemplates(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(v => v.IsTemplate).ToList();

        public static View GetViewByName(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().FirstOrDefault(v => !v.IsTemplate && v.Name == name);
    }

    public static class CreateIfDoesntExist
    {
        public static void Folder(string path) => Directory.CreateDirectory(path);
    }

    /// <summary>The preview picture of a type. The hub's copy of this class (Ads/ViewModels/OnlineFamilyHubViewModel.cs,
    /// not built yet) has the same method as LoadImagePreviewBitmapFrame.</summary>
    public static partial class GetImageFamilyType
    {
        internal static BitmapFrame GetBitmap(Document doc, ElementType type, int sizePx, string folderpath)
        {
            Bitmap bitmap = type.GetPreviewImage(new Size(sizePx, sizePx));
            if (bitmap == null) return null;
            string path = Path.Combine(folderpath, type.Name + ".jpg");
            bitmap.Save(path, ImageFormat.Jpeg);
            return BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
        }
    }
}
