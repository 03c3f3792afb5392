/*
 * Holds a column's name alongside its number. The constructor takes the number first and the name
 * second.
 */
namespace Ads
{
    public class XacDinhTenCot
    {
        #region"Khởi tạo property"

        public string ColumnName { get; set; }
        public int ColumnNumber { get; set; }

        #endregion

        #region"Hàm tạo của class"
        public XacDinhTenCot(int i, string clName)
        {
            ColumnName = clName;
            ColumnNumber = i;
        }
        #endregion
    }
}
