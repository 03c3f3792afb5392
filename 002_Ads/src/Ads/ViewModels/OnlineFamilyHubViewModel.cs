/*
 * Connects the online family hub to Revit and WPF. Three external event handlers run view model
 * work inside Revit's API context when their events are raised, and they show any exception in a
 * message box instead of letting it escape to Revit. A converter turns image paths or URIs into
 * bitmaps for bindings. Static helpers format counts with a K suffix and download a family file
 * from the hub server to a location the user picks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Data;
using System.IO;
using System.Drawing.Imaging;
using Newtonsoft.Json.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Net.Http;
using System.Text.Json;
using System.Drawing;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Color = System.Windows.Media.Color;
using System.Windows.Forms;
using MySqlX.XDevAPI.Relational;
using RestSharp;
using System.Drawing.Drawing2D;
using Media = System.Windows.Media;
using Windows = System.Windows;
using Panel = System.Windows.Controls.Panel;
using Border = System.Windows.Controls.Border;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Size = System.Drawing.Size;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;

namespace Ads
{
    public class LoadFamilyHandler : IExternalEventHandler
    {
        /// <summary>
        /// This must be assigned before the event is raised, because Execute calls into it without
        /// a null check. A missing view model ends up in the error box.
        /// </summary>
        public OnlineFamilyHubViewModel ViewModel;

        /// <summary>
        /// Revit calls this when the matching ExternalEvent is raised, so LoadFamilySelected runs
        /// where Revit API calls are allowed.
        /// </summary>
        public void Execute(UIApplication app)
        {
            try
            {
                ViewModel.LoadFamilySelected();
            }
            catch (Exception e)
            {
                MessageBox.Show("Đã sảy ra lỗi.\n" + e, "ATool - Thông báo lỗi", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// This is the identifier Revit reports for the handler.
        /// </summary>
        public string GetName()
        {
            return "LoadFamilyHandler"; ;
        }
    }

    public class OnlineFamilyHubHandler : IExternalEventHandler
    {
        public OnlineFamilyHubViewModel ViewModel;

        public void Execute(UIApplication app)
        {
            try
            {
                // Follows the same pattern as LoadFamilyHandler, but runs LoadAToolService.
                ViewModel.LoadAToolService();
            }
            catch (Exception e)
            {
                MessageBox.Show("Đã sảy ra lỗi.\n" + e, "ATool - Thông báo lỗi", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public string GetName()
        {
            return "OnlineFamilyHubHandler"; ;
        }
    }

    public class UploadFamilyHubHandler : IExternalEventHandler
    {
        public UploadFamilyViewModel ViewModel;
        public void Execute(UIApplication app)
        {
            try
            {
                // The action is read from ViewModel.EventRaise, so the view model must set it
                // before raising the event. This lets one handler serve several request kinds.
                switch (ViewModel.EventRaise)
                {
                    case RaiseEnum.AddFamily:
                        ViewModel.AddFamily();
                        break;
                    case RaiseEnum.UploadFamily:
                        break;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Have some error.\n" + e, "ATool - Thông báo lỗi", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public string GetName()
        {
            return "UploadFamilyHandler"; ;
        }
    }

    public class ImageToSourceConverter : IValueConverter
    {
        /// <summary>
        /// It converts only when the binding target type is ImageSource. Any other target type, or
        /// a value that is neither a string nor a Uri, is returned unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(ImageSource))
            {
                if (value is string imagePath)
                {
                    // A string may be a relative or an absolute URI. The HttpRequestCachePolicy
                    // argument only matters for web-hosted images.
                    BitmapImage bitmapImage = new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute), new System.Net.Cache.HttpRequestCachePolicy());
                    bitmapImage.DecodePixelWidth = 100;
                    bitmapImage.DecodePixelHeight = 100;
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    return bitmapImage;
                }
                else if (value is Uri uri)
                {
                    BitmapImage bitmapImage = new BitmapImage(uri);
                    bitmapImage.DecodePixelWidth = 100;
                    bitmapImage.DecodePixelHeight = 100;
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    return bitmapImage;
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must be one-way, because converting back throws.
            throw new NotSupportedException();
        }
    }

    public static class FamilyHubLib
	{
        /// <summary>
        /// Counts above 999 become thousands rounded to one decimal place with a "K" suffix, so
        /// 1560 gives "1.6K" while 999 stays "999". The decimal separator follows the current
        /// culture.
        /// </summary>
        internal static string ReturnString(this int count)
		{
            if (count > 999)
            {
                double kValue = Math.Round((count / 1000.0), 1);
                return kValue.ToString() + "K";
            }
            else
            {
                return count.ToString();
            }
        }

		public static async Task DownloadFamily(FamilyExtension selectedFamily)
		{
            // The file path on the server is built from the family Id, used as both the folder
            // name and the file name.
            string url = "https://familyhub.example/atool/AToolRevit/php/OnlineFamily/AllFamilies/" + selectedFamily.Id + "/" + selectedFamily.Id + ".rfa";
            // Tạo HttpClient để gửi yêu cầu HTTP Get
            using (System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient())
            {
                // GetAsync reads the whole body by default, so the transfer completes before the
                // save dialog opens. If the user cancels, nothing is written and no message is
                // shown.
                System.Net.Http.HttpResponseMessage response = await httpClient.GetAsync(url);

                // Kiểm tra xem yêu cầu có thành công hay không
                if (response.IsSuccessStatusCode)
                {
                    // Lấy dữ liệu từ phản hồi và lưu vào file
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        // The dialog defaults to the family's Name plus ".rfa" and filters to .rfa
                        // files.
                        System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                        saveFileDialog.Filter = "Revit Family Files (*.rfa)|*.rfa";
                        saveFileDialog.Title = "ATool - Chọn đường dẫn lưu Family";
                        saveFileDialog.FileName = selectedFamily.Name + ".rfa"; // Đặt tên tệp cời định

                        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Lấy đường dẫn do người dùng chọn
                            string customFilename = saveFileDialog.FileName;
                            // File.Create overwrites any existing file at the chosen path.
                            using (var fileStream = File.Create(customFilename))
                            {
                                stream.CopyTo(fileStream);
                                // The prompt is shown while the file stream is still open, so the
                                // file is closed only after the user answers. Answering Yes opens
                                // the containing folder through AProcess.Start.
                                MessageBoxResult result = MessageBox.Show("Tải Family thành công!" + "\n" + "Bạn có muốn mở thư mục chứa Family đã tải?", AToolLanguage.GetString("mst"), MessageBoxButton.YesNo, MessageBoxImage.Information);
                                if (result == MessageBoxResult.Yes)
                                {
                                    if(customFilename != null)
                                    {
                                        string folder = Path.GetDirectoryName(customFilename);
                                        if(folder != null)
                                            AProcess.Start(folder);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A non-success HTTP status only shows an error box and throws nothing to the
                    // caller.
                    MessageBox.Show("Không thể tải xuống tệp từ URL!", AToolLanguage.GetString("mst"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }

    public static class OnlineFamilyConverter
    {
        /// <summary>
        /// Uses the same formatting as ReturnString: 2000 gives "2K" and 450 gives "450".
        /// </summary>
        internal static string FormatCount(int count)
        {
            if (count > 999)
            {
                double kValue = Math.Round((count / 1000.0), 1);
                return kValue.ToString() + "K";
            }
            else
            {
                return count.ToString();
            }
        }
    }
}
