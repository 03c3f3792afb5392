/*
 * Code-behind for a window that edits business theme settings through a
 * SettingBusinessThemeViewModel, which is also its DataContext. On creation it applies the saved
 * theme color and the window icon, and the save button hands the window to the view model for
 * saving. Color picking goes through Revit's color dialog. The chosen color is written back as
 * hex, as an R-G-B string and as a contrasting black or white foreground. Three logo buttons each
 * open a PNG file dialog and store a non-empty path in the matching logo property.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ads.SettingViews.SettingBusinessThemeViews;
using Color = Autodesk.Revit.DB.Color;
using MessageBox = System.Windows.MessageBox;

namespace Ads;

/// <summary>
///     Interaction logic for SettingBusinessThemeWindow.xaml
/// </summary>
public partial class SettingBusinessThemeWindow
{
    /// <summary>
    /// Created with a null argument and read only for the window icon.
    /// </summary>
    private readonly AConstraint _aConstraint = new(null);

    private SettingBusinessThemeViewModel _viewModel;

    public SettingBusinessThemeWindow(SettingBusinessThemeViewModel viewModel)
    {
        InitializeComponent();
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        _viewModel = viewModel;
        DataContext = viewModel;
        Icon = (ImageSource)_aConstraint.IconWindow;
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        _viewModel.SaveToServerAndLocalSetting(this);
    }

    private void SelectColor(object sender, RoutedEventArgs e)
    {
        try
        {
            // This window and the view model's account window both drop Topmost while the Revit
            // color dialog is open, and are set topmost again once the choice is stored.
            Topmost = false;

            // FromHtml parses the current hex value to seed the dialog. An invalid string throws
            // and is shown by the catch below.
            var d0Color = ColorTranslator.FromHtml(_viewModel.ColorHex);
            var r = d0Color.R;
            var g = d0Color.G;
            var b = d0Color.B;

            _viewModel.AToolAccountWindow.Topmost = false;

            var colorSelectionDialog1 = new ColorSelectionDialog { OriginalColor = new Color(r, g, b) };

            colorSelectionDialog1.Show();
            var selectedColor = colorSelectionDialog1.SelectedColor;
            r = selectedColor.Red;
            g = selectedColor.Green;
            b = selectedColor.Blue;
            // X2 gives two uppercase hex digits per channel, e.g. 255, 128, 0 becomes "#FF8000".
            // The check that follows averages the channels with integer division and picks black
            // text above 210, e.g. 220,220,220 gives black and 200,200,200 gives white.
            _viewModel.ColorHex = "#" + r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
            // Màu tổng thể từ 0 - 765 nhé, khi chuyển về từ màu HTML nó sẽ chuyển theo barem từ FFFFFF tương ứng 0-255 X 3
            if ((r + g + b) / 3 > 210) _viewModel.ForegroundColor = "#000000";
            else
                _viewModel.ForegroundColor = "#ffffff";
            // The channels are stored as decimal text joined by hyphens, e.g. "255-128-0".
            _viewModel.ColorRgb = "" + r + "-" + g + "-" + b;
            _viewModel.AToolAccountWindow.Topmost = true;
            Topmost = true;
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.Message, AToolLanguage.GetString("L_Warning"), MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }

    private void SelectPathLogo1_OnClick(object sender, RoutedEventArgs e)
    {
        var path = OfficeUtils.GetPathDialog(
            $"{AToolLanguage.GetString("L_ChooseAFile")} - {AToolLanguage.GetString("L_OnlySupportTypeImage")}", "PNG|*.png",
            false);
        // A null or empty path leaves Logo1 unchanged.
        if (!string.IsNullOrEmpty(path)) _viewModel.Logo1 = path;
    }

    private void SelectPathLogo2_OnClick(object sender, RoutedEventArgs e)
    {
        var path = OfficeUtils.GetPathDialog(
            $"{AToolLanguage.GetString("L_ChooseAFile")} - {AToolLanguage.GetString("L_OnlySupportTypeImage")}",
            "PNG|*.png", false);
        // Same PNG dialog as the first logo; only a non-empty path replaces Logo2.
        if (!string.IsNullOrEmpty(path)) _viewModel.Logo2 = path;
    }

    private void SelectPathLogo3_OnClick(object sender, RoutedEventArgs e)
    {
        var path = OfficeUtils.GetPathDialog(
            $"{AToolLanguage.GetString("L_ChooseAFile")} - {AToolLanguage.GetString("L_OnlySupportTypeImage")}",
            "PNG|*.png", false);
        // Same PNG dialog as the first logo; only a non-empty path replaces Logo3.
        if (!string.IsNullOrEmpty(path)) _viewModel.Logo3 = path;
    }
}
