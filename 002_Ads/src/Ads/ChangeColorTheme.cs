using System.Windows;
using System.Windows.Media;

namespace Ads
{
    /// <summary>
    /// Hàm chỉnh màu cho Business Theme
    /// </summary>
    public static class ChangeColorTheme
    {
        /// <summary>
        /// Chỉnh màu cho cả Business Theme
        /// </summary>
        /// <param name="rootElement">Thành phần gốc của Business Theme</param>
        /// <param name="hexColor">Mã hex màu muốn đổi</param>
        public static void UpdateLocalThemeBrushes(FrameworkElement rootElement, string hexColor)
        {
            if (hexColor is null) hexColor = AText.c170; /*Mã hex màu mặc định ban đầu*/
            Color newColor = (Color)ColorConverter.ConvertFromString(hexColor);

            string[] brushKeys = new string[] {
                AText.c063,
                AText.c064,
                AText.c065,
                AText.c066,
                AText.c067,
                AText.c068,
                AText.c069
            };
            /*Key màu có thể thay đổi theo ý muốn*/

            if (rootElement?.Resources != null)
            {
                foreach (var key in brushKeys)
                {
                    TryUpdateBrush(rootElement.Resources, key, newColor);
                }

                foreach (var mergedDict in rootElement.Resources.MergedDictionaries)
                {
                    foreach (var key in brushKeys)
                    {
                        TryUpdateBrush(mergedDict, key, newColor);
                    }
                }
            }
        }

        /// <summary>
        /// Chỉnh màu cho cả Business Theme theo từng cửa sổ
        /// </summary>
        /// <param name="hexColor">Mã hex màu</param>
        public static void UpdateAllOpenWindowsBrushes(string hexColor)
        {
            foreach (Window window in Application.Current.Windows)
            {
                UpdateLocalThemeBrushes(window, hexColor);
            }
        }

        /// <summary>
        /// Hàm cập nhật màu mới cho Brush tương ứng với key đã cho trong Resource
        /// </summary>
        /// <param name="dict"></param>
        private static void TryUpdateBrush(ResourceDictionary dict, string key, Color newColor)
        {
            if (dict[key] is SolidColorBrush brush && !brush.IsFrozen)
            {
                brush.Color = newColor;
            }
        }
    }
}
