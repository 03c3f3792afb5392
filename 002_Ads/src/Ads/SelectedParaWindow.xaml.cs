/*
 * Code-behind for picking and ordering the parameters to add to the legends. Add and Remove copy
 * the grid's current selection into the view model and then call its add or remove method. Up and
 * Down move the highlighted parameter one place within AllParameterToAdd and keep it highlighted.
 * Typing in the search box reruns the view model's filter.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Ads;

public partial class SelectedParaWindow : UserControl
{
    private SelectedParaViewModel _viewModel;

    public SelectedParaWindow()
    {
        InitializeComponent();

        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
    }

    private void SelectedParaWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        _viewModel = (SelectedParaViewModel)DataContext;
    }

    private void btnDownParas_Click(object sender, RoutedEventArgs e)
    {
        var select = AllParaToAddGrid.SelectedIndex;

        // Moving down needs a next item. For example, with 5 items index 4 is last, so it does not
        // move, while index 2 goes to 3.
        if (select >= 0 && select + 1 < _viewModel.AllParameterToAdd.Count)
        {
            var rooms = _viewModel.AllParameterToAdd[select];
            _viewModel.AllParameterToAdd.RemoveAt(select);
            _viewModel.AllParameterToAdd.Insert(select + 1, rooms);
            AllParaToAddGrid.SelectedIndex = select + 1;
        }
    }

    private void btnUpParas_Click(object sender, RoutedEventArgs e)
    {
        var select = AllParaToAddGrid.SelectedIndex;

        // Index 0 is already first, and -1 means nothing is highlighted, so neither moves.
        if (select > 0)
        {
            var rooms = _viewModel.AllParameterToAdd[select];
            _viewModel.AllParameterToAdd.RemoveAt(select);
            _viewModel.AllParameterToAdd.Insert(select - 1, rooms);
            AllParaToAddGrid.SelectedIndex = select - 1;
        }
    }

    private void btnRemoveParas_Click(object sender, RoutedEventArgs e)
    {
        // The view model removes the items in SelectedParameterToAdd, so that collection is filled
        // from the grid selection first.
        _viewModel.SelectedParameterToAdd = new System.Collections.ObjectModel.ObservableCollection<DoorWinParaExtension>(AllParaToAddGrid.SelectedItems.Cast<DoorWinParaExtension>());
        _viewModel.RemoveFromAddBar();
    }

    private void btnAddParas_Click(object sender, RoutedEventArgs e)
    {
        _viewModel.SelectedParameter = new System.Collections.ObjectModel.ObservableCollection<DoorWinParaExtension>(AllParaGrid.SelectedItems.Cast<DoorWinParaExtension>());
        _viewModel.AddToAddBar();
    }

    private void SearchText_OnKeyUp(object sender, KeyEventArgs e)
    {
        _viewModel.FilteredList();
    }

    private void SearchFamily_OnClick(object sender, RoutedEventArgs e)
    {

    }
}
