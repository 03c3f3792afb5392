namespace Ads
{
    /// <summary>
    /// Thông số chỉnh sửa của phần mềm tiện ích hiện có
    /// </summary>
    public static class SettingBusiness
    {
        /// <summary>
        /// Tên phần mềm tiện ích
        /// </summary>
        public static string ToolName { get; set; }
        /// <summary>
        /// Hàm cập nhật lại tên và màu cho phần mềm
        /// </summary>
        /// <param name="toolName"></param>
        /// <param name="color"></param>
        public static void UpdateBusinessSetting(string toolName, string color)
        {
            ToolName = toolName;
            Color = color;
            if (Color != AText.c170)
            {
                ColorGradient1 = Color;
                ColorGradient2 = Color;
            }
            else
            {
                ColorGradient1 = AText.c203;
                ColorGradient2 = AText.c204;
            }
        }

        /// <summary>
        /// Màu gradient 1
        /// </summary>
        public static string ColorGradient1 { get; set; } = AText.c203;
        /// <summary>
        /// Màu gradient 2
        /// </summary>
        public static string ColorGradient2 { get; set; } = AText.c204;
        /// <summary>
        /// Màu chủ đạo phần mềm
        /// </summary>
        public static string Color { get; set; } = AText.c170;
    }

    /// <summary>
    /// Class Các thuộc tính cần thiết khi chỉnh sửa giao diện phần mềm hiện tại
    /// </summary>
    public class SettingToSaveTheme
    {   
        /// <summary>
        /// Kiểm tra phần mềm theo trạng thái có được kích hoạt tùy chỉnh hay không 
        /// </summary>
        public bool ActiveCustomTheme { get; set; }
        /// <summary>
        /// Id định danh phần mềm hiện tại
        /// </summary>
        public string IdBusiness { get; set; }
        /// <summary>
        /// Trạng thái phần mềm có được kích hoạt hay không
        /// </summary>
        public bool LicenseActive { get; set; }
        /// <summary>
        /// Tên phần mềm tiện ích
        /// </summary>
        public string ToolName { get; set; }
        /// <summary>
        /// Màu chủ đạo phần mềm
        /// </summary>
        public string ColorTheme { get; set; }
        /// <summary>
        /// Hàm kiểm tra xem có ánh xạ với version hiện tại không, nếu có sẽ update
        /// </summary>
        public string CodeUpdate { get; set; }

        /// <summary>
        /// Trả ra thuộc tính setting theo trạng thái (thực hiện tạo setting theo phiên bản đã dựa trên trạng thái cho phép hoặc không)
        /// </summary>
        /// <param name="activeCustomTheme">Trạng thái cho phép phần mềm sử dụng tùy chỉnh</param>
        /// <param name="idBusiness">Id định danh phần mềm hiện tại</param>
        /// <param name="licenseActive">Trạng thái phần mềm có được kích hoạt hay không</param>
        /// <param name="toolName">Tên phần mềm tiện ích</param>
        /// <param name="colorTheme">Màu chủ đạo phần mềm</param>
        /// <param name="codeUpdate">Hàm kiểm tra xem có ánh xạ với version hiện tại không, nếu có sẽ update</param>
        public SettingToSaveTheme(bool activeCustomTheme, string idBusiness, bool licenseActive, string toolName, string colorTheme, string codeUpdate)
        {
            ActiveCustomTheme = activeCustomTheme;
            IdBusiness = idBusiness;
            LicenseActive = licenseActive;
            ToolName = toolName;
            ColorTheme = colorTheme;
            CodeUpdate = codeUpdate;
        }

        /// <summary>
        /// Trả ra thuộc tính setting mặc định không cho phép sử dụng
        /// </summary>
        public SettingToSaveTheme()
        {
            ActiveCustomTheme = false;
        }
    }
}
