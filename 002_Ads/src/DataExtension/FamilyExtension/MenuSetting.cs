/*
 * Holds one menu identifier, set through the constructor or later through the property when the
 * parameterless constructor is used.
 */
namespace Ads
{
    public class MenuSetting
    {
        public string MenuId { get; set; }
        public MenuSetting(string menuId) 
        {
            MenuId = menuId;
        }
        public MenuSetting()
        {
        }
    }
}
