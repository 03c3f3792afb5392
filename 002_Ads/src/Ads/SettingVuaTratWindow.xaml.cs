/*
 * Dialog bound to SettingVuaTratViewModel. Its checkbox handlers keep a single wall type and a
 * single floor type checked. Pressing Escape or the button closes the dialog with DialogResult
 * true. On close it saves the settings and tries to archive the FloorType and WallType subfolders.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ads;

public partial class SettingVuaTratWindow : Window
{
    private SettingVuaTratViewModel _viewModel;
    private readonly AConstraint _aConstraint = new AConstraint();

    public SettingVuaTratWindow(SettingVuaTratViewModel viewModel)
    {
        InitializeComponent();
        
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        _viewModel = viewModel;
        DataContext = viewModel;
        
        Icon = _aConstraint.IconWindow;  
        Title = AToolLanguage.GetString("SettingVuaTratWindow_Title");
    }    
    private void SettingVuaTrat_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            // Escape gives the same result as the button, so it counts as a confirmation rather
            // than a cancel.
            DialogResult = true;
            Close();
        }
    }

    private void Cb_OnClickWall(object sender, RoutedEventArgs e)
    {
        var cb = sender as CheckBox;
        // Every wall type is cleared first. If the clicked box then reads unchecked, it is checked
        // again, so the clicked entry ends up the only one checked.
        foreach (var wall in _viewModel.AllWallType)
        {
            wall.IsSelected = false;
        }
        if (cb?.IsChecked == false)
        {
            cb.IsChecked = true;
        }
    }

    private void Cb_OnClickFloor(object sender, RoutedEventArgs e)
    {
        var cb = sender as CheckBox;
        foreach (var floor in _viewModel.AllFloorType)
        {
            floor.IsSelected = false;
        }
        if (cb?.IsChecked == false)
        {
            cb.IsChecked = true;
        }
    }

    private void SettingVuaTratWindow_OnClosed(object sender, System.EventArgs e)
    {
        try
        {
            // Saving runs before archiving, and any failure in either step is swallowed, so
            // closing the window never throws.
            _viewModel.SaveSetting();
            var folderPath = Path.Combine(new AConstraint().SettingFolder, "TaoVuaTrat", "FloorType");
            DirUtils.TryCreateFolderArchiveFromDirectory(folderPath);

            var folderPathWall = Path.Combine(new AConstraint().SettingFolder, "TaoVuaTrat", "WallType");
            DirUtils.TryCreateFolderArchiveFromDirectory(folderPathWall);
        }
        catch
        {
            // ignored
        }
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
