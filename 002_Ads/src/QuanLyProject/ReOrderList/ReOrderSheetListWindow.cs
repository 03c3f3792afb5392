/*
 * Dialog window for sheet renumbering: it applies the theme colors, binds to the given view model,
 * and runs one renumbering pass per button click.
 */
using System.Windows;
using Autodesk.Revit.DB;

namespace Ads;

public partial class ReOrderSheetListWindow : Window
{
    private readonly AConstraint _gdConstraint = new AConstraint();
    private ReOrderSheetListViewModel _viewModel;
    public ReOrderSheetListWindow(ReOrderSheetListViewModel viewModel)
    {
        InitializeComponent();
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        _viewModel = viewModel;
        DataContext = viewModel;
        Icon = _gdConstraint.IconWindow;
        Title = AToolLanguage.GetString(EncodeHelper.Base64DecryptFromString(""));
    }
    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.ReNumberSheets();
    }
}
