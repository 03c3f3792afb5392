using System.Windows;

namespace Ads
{
    public partial class MenuInfoWindow : Window
    {
        public MenuInfoWindow(FamilyMenuExtension menu, System.DateTime today)
        {
            InitializeComponent();
            DataContext = menu;
            TextBlockDaysLeft.Text = (menu.ExpirationDate - today).Days.ToString();
        }
    }
}
