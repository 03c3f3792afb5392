/*
 * Grid of door and window legend entries hosted inside the legend dialog. Its check boxes set
 * IsSelected on the entries, which decides what the dialog builds. A button selects and shows the
 * highlighted rows' elements in the Revit model. The view model arrives through DataContext and is
 * cached on each change.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Autodesk.Revit.DB;

namespace Ads;

public partial class SelectedElmWindow : UserControl
{
    private SelectedElmViewModel _viewModel;

    public SelectedElmWindow()
    {
        InitializeComponent();
        
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
    }

    private void SelectedElmWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        _viewModel = (SelectedElmViewModel)DataContext;
    }

    private void ChonTatCaCua_OnClick(object sender, RoutedEventArgs e)
    {
        var c = sender as CheckBox;

        if (c != null && c.IsChecked == true)
        {
            foreach (var doorWinLegendExtension in _viewModel.AllDoorWinLegend)
            {
                doorWinLegendExtension.IsSelected = true;
            }
        }
        else
        {
            foreach (var doorWinLegendExtension in _viewModel.AllDoorWinLegend)
            {
                doorWinLegendExtension.IsSelected = false;
            }
        }
    }

    private void Checkbox_OnClick(object sender, RoutedEventArgs e)
    {
        // With several rows highlighted, clicking one check box sets every highlighted row to the
        // opposite of the first row's current state. For example, if the first row is unticked,
        // all highlighted rows become ticked.
        if (MyDataGrid.SelectedItems.Count > 1)
        {
            var firstDGExtension = (DoorWinLegendExtension)MyDataGrid.SelectedItems[0];
            var firstState = firstDGExtension.IsSelected;

            foreach (var selectedValue in MyDataGrid.SelectedItems)
            {
                var mmm = (DoorWinLegendExtension)selectedValue;
                mmm.IsSelected = !firstState;
            }
        }
    }

    private void ShowDoor_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (MyDataGrid.SelectedItems.Count >= 1)
            {
                var selectedItems = new List<ElementId>();

                foreach (var selectedValue in MyDataGrid.SelectedItems)
                {
                    var rr = (DoorWinLegendExtension)selectedValue;
                    selectedItems.Add(rr.Id);
                }

                // Selects the highlighted rows' elements in Revit and brings them into view. Any
                // exception from either call is swallowed.
                _viewModel.UiDoc.Selection.SetElementIds(selectedItems);
                _viewModel.UiDoc.ShowElements(selectedItems);
            }
        }
        catch
        {
            // ignored
        }
    }
}
