/*
 * Code-behind for a WPF dialog that uses a TaoGiangTuongViewModel as both its DataContext and its
 * source of beam types, links and the Revit document. The user can duplicate a beam type under a
 * new name, setting width and height in millimetres that are converted to feet inside a Revit
 * transaction. The user can then start creation either for walls in linked models or for walls in
 * the current model. While the duplicate dialog host is open, DuplicateBeamType keeps the
 * duplicate button disabled, and DialogHost_OnDialogClosing enables it again. Starting creation
 * closes this window, runs the view model action, then opens a fresh window on the same view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.DB;
using MaterialDesignThemes.Wpf;
using Document = Autodesk.Revit.DB.Document;

namespace Ads;

public partial class TaoGiangTuongWindow : Window
{
    public static string? Check { get; set; }
    /// <summary>
    /// Built with a null argument; the window reads only its IconWindow.
    /// </summary>
    private readonly AConstraint _aConstraint = new(null);
    private TaoGiangTuongViewModel _viewModel;
    public TaoGiangTuongWindow(TaoGiangTuongViewModel viewModel)
    {
        InitializeComponent();
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        _viewModel = viewModel;
        DataContext = viewModel;
        Icon = _aConstraint.IconWindow;
        Title =
            AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("R2nDs3AgYsOqIHR0bmcgZ2naychuZyB04rqhbw==")));
        // The link list starts disabled; ToggleButtonLink_OnClick enables it only while the link
        // toggle is checked.
        LinkListView.IsEnabled = false;
    }

    /// <summary>
    /// Escape sets DialogResult to false before closing, so a caller using ShowDialog gets false
    /// back.
    /// </summary>
    private void DZC_GiằngWindow_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            DialogResult = false;
            Close();
        }
    }

    /// <summary>
    /// Runs however the dialog host closes (success, failure or cancel), so the button disabled in
    /// DuplicateBeamType always becomes usable again.
    /// </summary>
    private void DialogHost_OnDialogClosing(object sender, DialogClosingEventArgs eventargs)
    {
        DuplicateButton.IsEnabled = true;
    }

    /// <summary>
    /// Fills both parameter pickers with the parameter names of the selected type's family symbol
    /// and proposes the type name plus a fixed suffix as the new name. Both combo boxes share the
    /// same list instance.
    /// </summary>
    private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        List<Autodesk.Revit.DB.Parameter> parameters = _viewModel.SelectedBeamType.FamilySymbol.Parameters.Cast<Autodesk.Revit.DB.Parameter>().ToList();
        List<string> stringList = new List<string>();
        foreach (var parameter in parameters)
            stringList.Add(parameter.Definition.Name);

        NameTextBox.Text = _viewModel.SelectedBeamType.Name + Encoding.UTF8.GetString(Convert.FromBase64String("IC0gY29weSA="));
        WidthComboBox.ItemsSource = stringList;
        HeightComboBox.ItemsSource = stringList;
        
        // If the fixed parameter name exists, it is preselected and the picker is locked.
        // Otherwise the first name is preselected and the user may choose another; First() throws
        // on a symbol with no parameters.
        if (stringList.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("Yg=="))))
        {
            WidthComboBox.SelectedItem = Encoding.UTF8.GetString(Convert.FromBase64String("Yg=="));
            WidthComboBox.IsEnabled = false;
        }
        else
        {
            WidthComboBox.SelectedItem = stringList.First();
            WidthComboBox.IsEnabled = true;
        }

        if (stringList.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("aA==")))) 
        {
            HeightComboBox.SelectedItem = Encoding.UTF8.GetString(Convert.FromBase64String("aA=="));
            HeightComboBox.IsEnabled = false;
        }
        else
        {
            HeightComboBox.SelectedItem = stringList.First();
            HeightComboBox.IsEnabled = true;
        }
    }

    /// <summary>
    /// Builds the text as it would read after inserting the typed characters at the caret, and
    /// cancels the input when that text does not parse as a double in the current culture. For
    /// example, "12" plus ".5" typed at the end gives "12.5", which is accepted; typing "a" gives
    /// "12a", which is rejected.
    /// </summary>
    private void IsTextAllowed(object sender, TextCompositionEventArgs e)
    {
        TextBox textBox = sender as TextBox;
        if (textBox != null)
        {
            string text = textBox.Text.Insert(textBox.SelectionStart, e.Text);
            double number;
            e.Handled = !Double.TryParse(text, out number);
        }
    }

    /// <summary>
    /// Checks run in order and stop at the first failure with a snackbar message: the name must be
    /// non-empty, no existing beam type may have that exact case-sensitive name, and width and
    /// height must be non-empty.
    /// </summary>
    private void DuplicateClick(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrEmpty(NameTextBox.Text))
        {
            SnackBarMain.MessageQueue.Enqueue(Encoding.UTF8.GetString(Convert.FromBase64String("xJBp4bq3dCBuaOG6rXAgdMOqbiBjaOG7qW5nIHThu6s=")));
            return;
        }

        if (_viewModel.AllBeamType.Where(a => a.Name.Equals(NameTextBox.Text)).ToList().Count != 0)
        {
            SnackBarMain.MessageQueue.Enqueue(Encoding.UTF8.GetString(Convert.FromBase64String("VGjDqm0gdGjhuqV0IGLhuqFpISBUw6puIGNo4bupbmcgbOG7ky4=")));
            return;
        }

        if (string.IsNullOrEmpty(WidthTextBox.Text))
        {
            SnackBarMain.MessageQueue.Enqueue(Encoding.UTF8.GetString(Convert.FromBase64String("xJBp4buBbiBXaWR0aCE=")));
            return;
        }
        if (string.IsNullOrEmpty(HeightTextBox.Text))
        {
            SnackBarMain.MessageQueue.Enqueue(Encoding.UTF8.GetString(Convert.FromBase64String("xJBp4buBbiBIZWlnaHQh")));
            return;
        }

        try
        {
            using (Transaction tran = new Transaction(_viewModel.Doc))
            {
                tran.Start(Encoding.UTF8.GetString(Convert.FromBase64String("VOG6oW8gZGFtcGVyIOG7kw==")));
                // If the combo item is not a BeamTypeExtension, the transaction still commits, but
                // with no change.
                BeamTypeExtension selectedItemFamily = BeamTypeComboBox.SelectedItem as BeamTypeExtension;
                if (selectedItemFamily != null)
                {
                    ElementType newFamilySymbol = selectedItemFamily.FamilySymbol.Duplicate(NameTextBox.Text);
                    // The chosen parameter names are looked up on the new type and set from the
                    // text boxes, treated as millimetres. A parse failure here jumps to the catch,
                    // which closes the dialog without a message.
                    newFamilySymbol.LookupParameter((string)WidthComboBox.SelectedItem).Set(AUnitUtils.MmToFeet(Convert.ToDouble(WidthTextBox.Text)));
                    newFamilySymbol.LookupParameter((string)HeightComboBox.SelectedItem).Set(AUnitUtils.MmToFeet(Convert.ToDouble(HeightTextBox.Text)));
                }
                
                tran.Commit();
            }
            // The beam type list is reloaded only after commit, so the new type appears in the
            // view model's list before the dialog closes.
            _viewModel.GetDataBeamType();
            DialogHost.CloseDialogCommand.Execute(Encoding.UTF8.GetString(Convert.FromBase64String("QmFuIE9r")), DialogHostMain);
        }
        catch (Exception)
        {
            DialogHost.CloseDialogCommand.Execute(Encoding.UTF8.GetString(Convert.FromBase64String("QmFuIE9r")), DialogHostMain);
        }
    }

    /// <summary>
    /// Makes the link check boxes behave like radio buttons: every link's IsSelected is cleared,
    /// then the clicked box is forced back to checked, so it ends up checked even if the click had
    /// unchecked it.
    /// </summary>
    private void CheckedLinkFile(object sender, RoutedEventArgs e)
    {
        CheckBox checkboxChecked = sender as CheckBox;
        foreach (var ele in _viewModel.AllRevitLink)
        {
            ele.IsSelected = false;
        }

        if (checkboxChecked.IsChecked == false)
        {
            checkboxChecked.IsChecked = true;
        }
    }

    /// <summary>
    /// Applies a check to a multi-row selection: every selected item gets the inverse of the first
    /// selected item's current IsSelected. If the first item is true, all become false. Nothing
    /// happens for a single selection.
    /// </summary>
    private void CheckedEvent(object sender, RoutedEventArgs e)
    {
        if (DuplicateBeamTypeListView.SelectedItems.Count > 1)
        {
            BeamTypeExtension firstElement = (BeamTypeExtension)DuplicateBeamTypeListView.SelectedItems[0];
            bool checkedElement = firstElement.IsSelected;
            foreach (var item in DuplicateBeamTypeListView.SelectedItems)
            {
                BeamTypeExtension lastlement = (BeamTypeExtension)item;
                lastlement.IsSelected = !checkedElement;
            }
        }
    }

    private void ToggleButtonLink_OnClick(object sender, RoutedEventArgs e)
    {
        if (ToggleButtonLink.IsChecked == true)
            LinkListView.IsEnabled = true;
        else
            LinkListView.IsEnabled = false;
    }

    private void DuplicateBeamType(object sender, RoutedEventArgs e)
    {
        DuplicateButton.IsEnabled = false;
    }

    /// <summary>
    /// Both branches close this window before running the view model action, then reopen a new
    /// modal window over the same view model so the user returns to the dialog afterwards.
    /// </summary>
    private void BatDauTao(object sender, RoutedEventArgs e)
    {
        if (ToggleButtonLink.IsChecked == true)
        {
            Close();
            _viewModel.TaoGiangChoTuongLink();
            TaoGiangTuongWindow mainWindow = new TaoGiangTuongWindow(_viewModel);
            mainWindow.ShowDialog();
        }
        else
        {
            Close();
            _viewModel.TaoGiangChoTuong();
            TaoGiangTuongWindow mainWindow = new TaoGiangTuongWindow(_viewModel);
            mainWindow.ShowDialog();
        }
    }
}
