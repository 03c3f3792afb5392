/*
 * A WPF window that applies the current color theme to itself, takes its icon from a constraint
 * object, sets a localized title, and closes when the user presses Escape.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Ads
{
    public partial class HuongDanDimesionWallWindow : Window
    {
        private readonly AConstraint _aConstraint = new(null);
        public HuongDanDimesionWallWindow()
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            Icon = (ImageSource)_aConstraint.IconWindow;
            // The title's lookup key is stored Base64-encoded and decoded as UTF-8 before being
            // passed to the language lookup.
            Title = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("SMaw4DNuZyBk4bqrbiBtYmnhur91IHTGsOG7nW5nIG5o4bqtbiBraMO0bmcgxJHhurd0IHR1eOG6vW4h")));
        }
        
        private void DimesionWall_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape closes the window, and no key is marked handled, so other keys pass on
            // unchanged.
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
