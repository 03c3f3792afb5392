namespace Ads
{
    /// <summary>Messages of the column dimension command.</summary>
    public static class GlobalVarsDim
    {
        public const string NOT_ACTIVE_VIEWPLAN = "Vui lòng mở mặt bằng để ghi kích thước cột";
        public const string WARNING = "CẢNH BÁO";
        public const string SELECT_COLUMNS = "Chọn các cột cần ghi kích thước";
        public const string NOT_SELECTED_ELEMENTS = "Chưa chọn đối tượng nào";
    }
}
