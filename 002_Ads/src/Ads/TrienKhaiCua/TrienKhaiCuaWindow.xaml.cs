/*
 * Code-behind for a WPF dialog that edits a TrienKhaiCuaViewModel bound as its DataContext. The
 * constructor applies the theme and binds the view model, then DataWpf sets which controls start
 * enabled. The checkbox handlers either enable dependent inputs or bulk-set IsSelected or Detail
 * on the selected rows. One handler writes a door parameter inside a Revit transaction. The start
 * button runs a chain of view-model checks, then closes this dialog and opens a progress window
 * that takes the same view model.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Ads;

public partial class TrienKhaiCuaWindow : Window
{
    /// <summary>
    /// Assigned once in the constructor. The handlers use the null-forgiving operator because they
    /// only run after construction.
    /// </summary>
    private TrienKhaiCuaViewModel? _viewModel;
    /// <summary>
    /// Built with a null argument and used here only to supply the window icon.
    /// </summary>
    private readonly AConstraint GdConstraint = new(null);
    public TrienKhaiCuaWindow(TrienKhaiCuaViewModel viewModel)
    {
        InitializeComponent();
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        _viewModel = viewModel;
        this.DataContext = viewModel;
        this.Icon = GdConstraint.IconWindow;
        // The title text comes from AToolLanguage, looked up by a key that is decoded from Base64
        // at run time.
        this.Title = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QWRkVGFnX1NldHRpbmdXaW5kb3dfVGl0bGU=")));
        // Starts disabled. Scale_SelectionChanged enables it only when one particular scale entry
        // is chosen.
        TbAdvanced.IsEnabled = false;
        // Brings the dependent controls in line with the view model's starting flags, because the
        // checkbox handlers only run on user clicks.
        DataWpf();
    }

    private void TrienKhaiCuaWindow_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            // Escape closes the dialog with DialogResult set to true, without running the checks
            // in BatDauTao_Click.
            this.DialogResult = true;
            this.Close();
        }
    }

    /// <summary>
    /// Hàm chọn all danh sách
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Checkbox_OnClick(object sender, RoutedEventArgs e)
    {
        // With two or more rows selected, every selected row, the first included, gets the
        // opposite of the first selected row's IsSelected. For example, if the first is unchecked
        // and the others are checked, all become checked. With one or no rows selected, the
        // handler does nothing.
        if (LvCuaTrienKhai.SelectedItems.Count > 1)
        {
            CuaTrienKhaiExtension? baseObject = (CuaTrienKhaiExtension)LvCuaTrienKhai.SelectedItems[0]!;
            bool stateBase = baseObject.IsSelected;

            foreach (var item in LvCuaTrienKhai.SelectedItems)
            {
                var myObject = (CuaTrienKhaiExtension)item;
                myObject.IsSelected = !stateBase;
            }
        }
    }

    private void Checkbox02_OnClick(object sender, RoutedEventArgs e)
    {
        // Follows the same flip rule as Checkbox_OnClick, applied to the rows selected in
        // LbViewType.
        if (LbViewType.SelectedItems.Count > 1)
        {
            AssemblyViewToCreateExtension? baseObject = (AssemblyViewToCreateExtension)LbViewType.SelectedItems[0]!;
            bool stateBase = baseObject.IsSelected;

            foreach (var item in LbViewType.SelectedItems)
            {
                var myObject = (AssemblyViewToCreateExtension)item;
                myObject.IsSelected = !stateBase;
            }
        }
    }
    /// <summary>
    /// Hàm chọn tất cả list view
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ChonTatCaItem_OnClick(object sender, RoutedEventArgs e)
    {
        // The pattern matches only IsChecked true, so an unchecked or indeterminate (null)
        // checkbox falls to the else branch and clears every view type.
        if (sender is CheckBox { IsChecked: true })
        {
            foreach (AssemblyViewToCreateExtension assembly in _viewModel!.AllViewTypeToCreate)
            {
                assembly.IsSelected = true;
            }
        }
        else
        {
            foreach (AssemblyViewToCreateExtension assembly in _viewModel!.AllViewTypeToCreate)
            {
                assembly.IsSelected = false;
            }
        }
    }

    /// <summary>
    /// Hàm chọn tất cả cửa
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ChonTatCaCua_OnClick(object sender, RoutedEventArgs e)
    {
        // Same rule as ChonTatCaItem_OnClick, applied to every door in AllCuaTrienKhai.
        if (sender is CheckBox { IsChecked: true })
        {
            foreach (CuaTrienKhaiExtension cua in _viewModel!.AllCuaTrienKhai)
            {
                cua.IsSelected = true;
            }
        }
        else
        {
            foreach (CuaTrienKhaiExtension cua in _viewModel!.AllCuaTrienKhai)
            {
                cua.IsSelected = false;
            }
        }
    }
    private void Scale_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Compares the selected scale with one fixed entry. That entry enables the advanced box
        // for a custom value, while any other entry disables the box and copies its own text into
        // SelectedCustomScale with a fixed substring removed.
        if (_viewModel!.SelectedScale.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("VOG7uQ=="))))
        {
            TbAdvanced.IsEnabled = true;
        }
        else
        {
            _viewModel.SelectedCustomScale = _viewModel.SelectedScale.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("OjE=")), "");
            TbAdvanced.IsEnabled = false;
        }
    }

    private void BatDauTao_Click(object sender, RoutedEventArgs e)
    {
        // The checks run in this order and stop at the first one that returns false, so a later
        // check never runs once an earlier one fails, and the dialog stays open.
        if (!_viewModel!.KiemTraDoiTuongMaHa())
        {
            return;
        }

        if (!_viewModel.KiemTraDoiTuongSoCuaI())
        {
            return;
        }

        if (!_viewModel.KiemTraDoiTuongTienToView())
        {
            return;
        }

        if (!_viewModel.KiemTraTaoBreak())
        {
            return;
        }
        if (!_viewModel.KiemTraTaoTag())
        {
            return;
        }
        if (!_viewModel.KiemTraDimSection())
        {
            return;
        }
        if (!_viewModel.KiemTraDimElevation())
        {
            return;
        }
        if (!_viewModel.KiemTraTaoLegend())
        {
            return;
        }
        if (!_viewModel.KiemTraTaoSheet())
        {
            return;
        }
        if (!_viewModel.KiemTraLicense())
        {
            return;
        }

        // This dialog is closed before the progress window is shown modally with the same view
        // model.
        this.DialogResult = true;
        this.Close();
        var progress = new ProgressTrienKhaiCuaWindow(_viewModel);
        progress.ShowDialog();
    }

    private void CbDatBreak_OnChecked(object sender, RoutedEventArgs e)
    {
        var cb = sender as CheckBox;
        // Break type and frame are enabled only while the checkbox is checked; DataWpf applies the
        // same rule at start-up.
        if (cb!.IsChecked == true)
        {
            CoBreakType.IsEnabled = true;
            CbBreakFrame.IsEnabled = true;
        }
        else
        {
            CoBreakType.IsEnabled = false;
            CbBreakFrame.IsEnabled = false;
        }
    }

    private void CbTag_OnChecked(object sender, RoutedEventArgs e)
    {
        var cb = sender as CheckBox;
        if (cb!.IsChecked == true)
        {
            CobTagPosition.IsEnabled = true;
            CobTagType.IsEnabled = true;
        }
        else
        {
            CobTagPosition.IsEnabled = false;
            CobTagType.IsEnabled = false;
        }
    }

    private void CbDim_OnChecked(object sender, RoutedEventArgs e)
    {
        var cb = sender as CheckBox;
        if (cb!.IsChecked == true)
        {
            CobDimType.IsEnabled = true;
        }
        else
        {
            CobDimType.IsEnabled = false;
        }
    }

    private void CbSheet_OnChecked(object sender, RoutedEventArgs e)
    {
        if (sender is CheckBox { IsChecked: true })
        {
            CobSheetTitle.IsEnabled = true;
            TbSheetPrefix.IsEnabled = true;
            TbSheetTitle.IsEnabled = true;
        }
        else
        {
            CobSheetTitle.IsEnabled = false;
            TbSheetPrefix.IsEnabled = false;
            TbSheetTitle.IsEnabled = false;
        }
    }

    private void CbLegend_OnChecked(object sender, RoutedEventArgs e)
    {
        if (sender is CheckBox { IsChecked: true })
        {
            CobLegendType.IsEnabled = true;
        }
        else
        {
            CobLegendType.IsEnabled = false;
        }
    }

    private void TbTienToSheet_OnKeyUp(object sender, KeyEventArgs e)
    {
        // Rebuilds the example sheet name on each key release by placing the typed prefix between
        // fixed text. For the input AB, the example reads VD: 2707_AB_A1_01.
        if (sender is TextBox txtbox)
            _viewModel!.VdMinhHoaTienToSheet = "VD: 2707_" + txtbox.Text + "_A1_01";
    }

    private void CheckboxDetail_OnClick(object sender, RoutedEventArgs e)
    {
        // Applies the same first-row flip rule as Checkbox_OnClick, here to the Detail flag.
        if (LvCuaTrienKhai.SelectedItems.Count > 1)
        {
            var baseObject = (CuaTrienKhaiExtension)LvCuaTrienKhai.SelectedItems[0]!;
            var stateBase = baseObject.Detail;

            foreach (var item in LvCuaTrienKhai.SelectedItems)
            {
                var myObject = (CuaTrienKhaiExtension)item;
                myObject.Detail = !stateBase;
            }
        }
        // The parameter writes for all selected doors happen inside one transaction and are
        // committed together.
        using var t = new Transaction(_viewModel!.Doc);
        t.Start(Encoding.UTF8.GetString(Convert.FromBase64String("QmNPSxbiBCb3g=")));
        // Each selected door's parameter gets one of two fixed strings, chosen by that row's
        // Detail flag.
        foreach (CuaTrienKhaiExtension item in LvCuaTrienKhai.SelectedItems)
        {
            if (item != null && item.Detail)
            {
                item.Door.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("QmNPS01ZZXQ="))).Set(Encoding.UTF8.GetString(Convert.FromBase64String("Ig==")));
            }
            else
            {
                item?.Door.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("QmNPS01ZZXQ="))).Set(Encoding.UTF8.GetString(Convert.FromBase64String("IA==")));
            }
        }
        t.Commit();
    }

    private void CobTagType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Entries 1 and 2 of AllFamilyTagType show a message and then switch the selection back to
        // entry 0, so the list needs at least three entries. Setting entry 0 can raise this
        // handler again, but entry 0 matches neither branch, so nothing more happens.
        if (_viewModel!.SelectedFamilyTagType == _viewModel.AllFamilyTagType[1])
        {
            MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("Qk9I4bq/bV9USV9DVV9YQUNfUEhJ4bq+VV9QUkkuUkZBOVRBRzA0OTRfTeG6q3UgSOG7riBt4bq7IMSQxqFuIGfhu41uLlJGQTlUQUcwNTM1X01F4bq+dSBI4buuIG1p4buHbmcuUkZBOVRBRzA3MzRfTeG6q3UgSOG7riBt4bq7IG3DrG5oIGjDqW8u")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("TXNnYm94MDFfQ29udGVudE1lc3NhZ2VCb3g="))), MessageBoxButton.OK, MessageBoxImage.Information);
            _viewModel.SelectedFamilyTagType = _viewModel.AllFamilyTagType[0];
        }
        else if (_viewModel.SelectedFamilyTagType == _viewModel.AllFamilyTagType[2])
        {
            MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("QkjDlQnihJYgVEFHIENVIFhBQ19ISeG6vlUgUEjDmU5HLlJGQTVURUNIX0FjY2Vzc29yeV9UaXRsZU3huov1IGjhu64gbeG7uyBtw6xuaCBow6lvLlJGQTVURUNIX0FjY2Vzc29yeV9IYW5kaW5nTWV0YWxfVGl0bGVN4bqrdSBo4buuIG3huLluZ+G6ry5SRkE1VEVDSF9BY2Nlc3NvcnlfTGFkZGVyX1RpdGxlTeG6q3UgaOG7riBt4buHbmcu")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("TXNnYm94MDFfQ29udGVudE1lc3NhZ2VCb3g="))), MessageBoxButton.OK, MessageBoxImage.Information);
            _viewModel.SelectedFamilyTagType = _viewModel.AllFamilyTagType[0];
        }
    }

    private void CbImage_OnChecked(object sender, RoutedEventArgs e)
    {
    }

    private void ChonFolder_Click(object sender, RoutedEventArgs e)
    {
    }

    private void TrienKhaiCuaWindow_OnClosed(object? sender, EventArgs e)
    {
        // Calls CleanUp on the view model after the window has closed.
        _viewModel!.CleanUp();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        // Topmost is turned off while LoadAllFamily runs, so any window it opens is not kept
        // behind this one, and is turned back on afterwards. ReLoadTagType then refreshes the tag
        // types from the document.
        this.Topmost = false;
        LoadFamily.LoadAllFamily(_viewModel!.Doc);
        this.Topmost = true;
        _viewModel.ReLoadTagType();
    }

    /// <summary>
    /// Uses the same enable rules as the individual checkbox handlers, read from the view model's
    /// flags instead of from a sender.
    /// </summary>
    private void DataWpf()
    {
        if (_viewModel!.TaoBreak)
        {
            CoBreakType.IsEnabled = true;
            CbBreakFrame.IsEnabled = true;
        }
        else
        {
            CoBreakType.IsEnabled = false;
            CbBreakFrame.IsEnabled = false;
        }
        if (_viewModel.TaoTag)
        {
            CobTagPosition.IsEnabled = true;
            CobTagType.IsEnabled = true;
        }
        else
        {
            CobTagPosition.IsEnabled = false;
            CobTagType.IsEnabled = false;
        }
        if (_viewModel.TaoDim)
        {
            CobDimType.IsEnabled = true;
        }
        else
        {
            CobDimType.IsEnabled = false;
        }
        if (_viewModel.TaoLegend)
        {
            CobLegendType.IsEnabled = true;
        }
        else
        {
            CobLegendType.IsEnabled = false;
        }
        if (_viewModel.TaoSheet)
        {
            CobSheetTitle.IsEnabled = true;
            TbSheetPrefix.IsEnabled = true;
            TbSheetTitle.IsEnabled = true;
        }
        else
        {
            CobSheetTitle.IsEnabled = false;
            TbSheetPrefix.IsEnabled = false;
            TbSheetTitle.IsEnabled = false;
        }
    }

    private void ButtonBaseHdsd_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // Any exception from starting the help page is swallowed, so the dialog stays open and
            // usable.
            AProcess.StartUrl(Encoding.UTF8.GetString(Convert.FromBase64String("aHR0cHM6Ly9hdG9vbC5udmwucGUudm4vaW5kZXgucGhwP3RhY28vY2F0ZWdvcnlfbGlzdC8xNg==")));
        }
        catch (Exception)
        {
        }
    }

    private void ButtonUp_OnClick(object sender, RoutedEventArgs e)
    {
        // Moves the selected door up one place by removing it and inserting it again, then moves
        // the selection with it. For example, index 3 becomes 2. Index 0, or no selection (-1),
        // does nothing.
        int index = LvCuaTrienKhai.SelectedIndex;
        if (index > 0)
        {
            var cuaTrienKhai = _viewModel!.AllCuaTrienKhai[index];
            _viewModel.AllCuaTrienKhai.RemoveAt(index);
            _viewModel.AllCuaTrienKhai.Insert(index - 1, cuaTrienKhai);

            LvCuaTrienKhai.SelectedIndex = index - 1;
        }
    }

    private void ButtonDown_OnClick(object sender, RoutedEventArgs e)
    {
        int index = LvCuaTrienKhai.SelectedIndex;
        // The index must be a real row and not the last one. For example, with 5 doors, index 4
        // stays where it is.
        if (index >= 0 && (index + 1) < _viewModel!.AllCuaTrienKhai.Count)
        {
            var cuaTrienKhai = _viewModel.AllCuaTrienKhai[index];
            _viewModel.AllCuaTrienKhai.RemoveAt(index);
            _viewModel.AllCuaTrienKhai.Insert(index + 1, cuaTrienKhai);

            LvCuaTrienKhai.SelectedIndex = index + 1;
        }
    }
}
