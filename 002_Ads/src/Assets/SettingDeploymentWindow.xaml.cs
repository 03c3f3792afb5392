/*
 * Code-behind for a deployment settings control that turns clicks and combo-box selections into
 * view-model updates: it toggles frame visibility, enables or disables the P1–P3 inputs, and picks
 * which image paths to show. It caches the view model when the DataContext changes, and every
 * handler reads and writes that cached instance, so the DataContext must be set before any handler
 * runs. Every image path is built from GdConstraint.ImageFolder plus a subfolder and file name,
 * and an empty string clears an image.
 */
#region

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace Ads;

/// <summary>
///     Interaction logic for SettingDeploymentWindow.xaml
/// </summary>
public partial class SettingDeploymentWindow : UserControl
{
    /// <summary>
    /// Set only in the DataContext-changed handler; all other handlers depend on it.
    /// </summary>
    private SettingDeploymentViewModel _viewModel;

    public SettingDeploymentWindow()
    {
        InitializeComponent();
        // Runs after InitializeComponent so the XAML content exists when the theme brushes from
        // SettingBusiness.Color are applied.
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
    }
    private void SettingDeploymentWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // A direct cast, so a DataContext of any other type throws InvalidCastException, while a
        // null DataContext leaves the field null.
        _viewModel = (SettingDeploymentViewModel)DataContext;
    }

    private void Frame_OnClick(object sender, RoutedEventArgs e)
    {
        // Hidden rather than Collapsed, so the frame keeps its layout space while invisible.
        if (_viewModel.IsFrame)
        {
            _viewModel.FrameVisibility = Visibility.Visible;
        }
        else
        {
            _viewModel.FrameVisibility = Visibility.Hidden;
        }
    }

    private void ComboBoxUpper_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Maps the selected upper type to which P inputs are enabled and which Image1 to show; for
        // example, "SingleStraight1" enables only P1 and shows the Frm_B03 image.
        switch (_viewModel.SelectedUpper.Name)
        {
            case "SingleDiagonal1":
                _viewModel.EnableP1 = false;
                _viewModel.EnableP2 = false;
                _viewModel.EnableP3 = false;
                _viewModel.Image1 = "";
                break;
            case "SingleStraight2":
                _viewModel.EnableP1 = true;
                _viewModel.EnableP2 = true;
                _viewModel.EnableP3 = false;
                _viewModel.Image1 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Frm_B02", "MCR-85S.png");
                break;
            case "SingleStraight1":
                _viewModel.EnableP1 = true;
                _viewModel.EnableP2 = false;
                _viewModel.EnableP3 = false;
                _viewModel.Image1 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Frm_B03", "MCR-85H.png");
                break;
            case "SingleCrossover":
                _viewModel.EnableP1 = true;
                _viewModel.EnableP2 = true;
                _viewModel.EnableP3 = false;
                _viewModel.Image1 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Frm_B04", "MCR-85R.png");
                break;
            // Any unlisted name enables all three inputs, but only the three Double names below
            // set Image1; any other name keeps the previous Image1.
            default:
                _viewModel.EnableP1 = true;
                _viewModel.EnableP2 = true;
                _viewModel.EnableP3 = true;
                if (_viewModel.SelectedUpper.Name.Equals("DoubleStraight"))
                {
                    _viewModel.Image1 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Frm_A02", "MCR-147-172.png");
                }
                else if (_viewModel.SelectedUpper.Name.Equals("DoubleCross"))
                {
                    _viewModel.Image1 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Frm_A04", "MCR-147-172.png");
                }
                else if (_viewModel.SelectedUpper.Name.Equals("DoubleWide"))
                {
                    _viewModel.Image1 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Frm_A03", "MCR-147-172.png");
                }

                break;
        }
    }
    private void IsFloor_OnClick(object sender, RoutedEventArgs e)
    {
        // The four branches cover every combination of IsFloor and IsDim, so exactly one runs; for
        // example, floor on and dim off selects the Fl_D02 image.
        if (_viewModel.IsFloor && _viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Fl_D01", "MCR-450FL-535FL.png");
        }
        else if (!_viewModel.IsFloor && _viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Etc", "MCR-147-172_D02.png");
        }
        else if (_viewModel.IsFloor && !_viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Fl_D02", "MCR-450FL-535FL.png");
        }
        else if (!_viewModel.IsFloor && !_viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Etc", "MCR-147-172.png");
        }
    }

    private void ComboBoxLower_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Any name other than the two wall types clears Image3.
        if (_viewModel.SelectedLower.Name.Equals("SingleVWall"))
        {
            _viewModel.Image3 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Wal_E02", "W01_1.jpg");
        }
        else if (_viewModel.SelectedLower.Name.Equals("DoubleVWall"))
        {
            _viewModel.Image3 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Wal_E01", "W02_1.jpg");
        }
        else
        {
            _viewModel.Image3 = "";
        }
    }
    private void ButtonDim_OnClick(object sender, RoutedEventArgs e)
    {
        // Same four-way choice as IsFloor_OnClick, except that dim without floor uses the Wal_B01
        // folder instead of the Etc variant, so that case's Image2 depends on which control was
        // clicked last.
        if (_viewModel.IsFloor && _viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Fl_D01", "MCR-450FL-535FL.png");
        }
        else if (!_viewModel.IsFloor && _viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Wal_B01", "MCR-147-172.png");
        }
        else if (_viewModel.IsFloor && !_viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Fl_D02", "MCR-450FL-535FL.png");
        }
        else if (!_viewModel.IsFloor && !_viewModel.IsDim)
        {
            _viewModel.Image2 = Path.Combine(_viewModel.GdConstraint.ImageFolder, "Etc", "MCR-147-172.png");
        }
    }
}
