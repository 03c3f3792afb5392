/*
 * Code-behind of the rename dialog. Each key release recomputes every file's NewName from the view
 * model's find, replace, prefix and suffix values, and the Save button calls
 * RenameInfoViewModel.Save.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TELRANOR;

public partial class RenameInfoWindow : Window
{
    RenameInfoViewModel _viewModel;
    readonly GDConstraint _gdConstraint = new GDConstraint();
    public RenameInfoWindow(RenameInfoViewModel viewModel)
    {
        InitializeComponent();
        _viewModel= viewModel;
        DataContext = viewModel;
    }
    

    /// <summary>
    /// For example, CurrentName "A_old" with FindValue "old", ReplaceValue "new", Prefix "P-" and
    /// an empty Suffix gives "P-A_new". When Replace throws, as with a null or empty FindValue,
    /// only the prefix and suffix are added.
    /// </summary>
    private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
    {
        foreach (RenameInfoExtension extension in _viewModel.AllFilesToRename)
        {
            string currentName = extension.CurrentName;
            try
            {
                currentName = currentName.Replace(_viewModel.FindValue, _viewModel.ReplaceValue);
            }
            catch
            {
                currentName = extension.CurrentName;
            }

            extension.NewName = _viewModel.Prefix + currentName + _viewModel.Suffix;
        }
    }

    private void Save_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.Save();
    }
}
