/*
 * Code-behind for a sheet renaming window whose DataContext is the given RenameSheetViewModel,
 * with the queued sheets held in AllSheetsToAdd. Run only computes preview values NewNumber and
 * NewName from the prefix, suffix and find/replace inputs. OK writes those previews into the Revit
 * sheets, returns the queued sheets to the first group of AllSheetsExtension and clears the
 * inputs. A numbering button overwrites sheet numbers with a running sequence in queue order, and
 * the up and down buttons reorder that queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using MaterialDesignThemes.Wpf;
using Autodesk.Revit.Exceptions;
using MouseButton = System.Windows.Input.MouseButton;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Ads
{
    /// <summary>
    /// Interaction logic for RenameSheetWindow.xaml
    /// </summary>
    public partial class RenameSheetWindow
    {
        /// <summary>
        /// Set once in the constructor, and every handler reads and writes sheet data only through
        /// it.
        /// </summary>
        private RenameSheetViewModel _viewModel;

        public RenameSheetWindow(RenameSheetViewModel viewModel)
        {
            InitializeComponent();
            // Theme brushes come from the saved setting color before the view model is bound.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);

            _viewModel = viewModel;
            // Binding the view model as DataContext lets the XAML bind to its collections and
            // input properties by name.
            DataContext = _viewModel;

            AConstraint aConstraint = new AConstraint(null);
            this.Icon = aConstraint.IconWindow;
        }

        #region"Sự kiện click button"



        /// <summary>
        /// Applies the previews computed by btnRun_Click in two committed transactions, then
        /// empties the queue. A sheet whose NewNumber or NewName is empty gets its current Number
        /// or Name written back, so it keeps its values.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.ShowActivated = true;

            // Revit does not let two sheets share a number, so this first pass parks each renamed
            // sheet on its target number plus three random digits (111 to 998, since Next excludes
            // the upper bound), freeing the old numbers. Example: swapping A101 and A102 directly
            // would clash on the first Set.
            using (Transaction t = new Transaction(_viewModel.Doc))
            {
                t.Start("x1");
                foreach (var item in _viewModel.AllSheetsToAdd)
                {
                    if (!string.IsNullOrEmpty(item.NewNumber))
                    {
                        Random r = new Random();
                        var result = r.Next(111, 999).ToString();
                        item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.NewNumber + result);
                    }
                    else
                    {
                        item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.Number);
                    }
                }
                t.Commit();

            }
            // The second pass sets the final names and the final numbers without the random
            // digits, now that the queued sheets no longer hold their old numbers.
            using (Transaction t = new Transaction(_viewModel.Doc))
            {
                t.Start("x2");
                foreach (var item in _viewModel.AllSheetsToAdd)
                {
                    if (!string.IsNullOrEmpty(item.NewName))
                    {
                        item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NAME).Set(item.NewName);

                    }
                    else
                    {
                        item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NAME).Set(item.Name);
                    }

                    if (!string.IsNullOrEmpty(item.NewNumber))
                    {
                        item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.NewNumber);
                    }
                    else
                    {
                        item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.Number);
                    }
                }
                t.Commit();

            }

            //Thu gọn list ALL Sheet 
            var itemChildSheetExtensions = _viewModel.AllSheetsExtension[0];

            // Iterating a copy is needed because removing from the ObservableCollection while
            // enumerating it would throw InvalidOperationException.
            var listSheetToAdd = new List<SheetExtensionRns>(_viewModel.AllSheetsToAdd);
            foreach (var item in listSheetToAdd)
            {
                _viewModel.AllSheetsToAdd.Remove(item);
                // A new wrapper is built from the ViewSheet instead of moving the old one, which
                // still carries its preview values.
                SheetExtensionRns sheetNew = new SheetExtensionRns(item.ViewSheet);

                itemChildSheetExtensions.SheetItems.Add(sheetNew);

            }

            // Clears the selection mark on every group so the tree shows nothing picked after the
            // rename.
            foreach (var sheet in _viewModel.AllSheetsExtension)
            {
                sheet.IsSelected = false;
            }

            // The chained assignment sets all four inputs to the empty string.
            _viewModel.FindValue = _viewModel.ReplaceValue = _viewModel.Suffix = _viewModel.Prefix = "";
        }

        /// <summary>
        /// Computes previews only, and nothing is written to the document until OK. Each enabled
        /// field becomes Prefix + value + Suffix, then every FindValue occurrence is replaced,
        /// including inside the prefix and suffix. Example: Prefix "X-", Number "A101", empty
        /// Suffix, Find "A" and Replace "B" give "X-A101" and then "X-B101".
        /// </summary>
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            foreach (SheetExtensionRns sheet in _viewModel.AllSheetsToAdd)
            {
                // Tên số sheet.
                if (_viewModel.IsSelectedNumber)
                {
                    sheet.NewNumber = _viewModel.Prefix +
                                      sheet.Number + _viewModel.Suffix;

                    if (!string.IsNullOrEmpty(_viewModel.FindValue))
                    {
                        if (sheet.NewNumber == sheet.Number)
                        {
                            sheet.NewNumber = sheet.Number.Replace(_viewModel.FindValue, _viewModel.ReplaceValue);
                        }
                        else
                        {
                            sheet.NewNumber = sheet.NewNumber.Replace(_viewModel.FindValue, _viewModel.ReplaceValue);
                        }
                    }
                }
                else
                {
                    // With number renaming off, the preview is reset to the current number, which
                    // OK then writes back unchanged.
                    sheet.NewNumber = sheet.Number;
                }

                // Tên sheet.
                if (_viewModel.IsSelectedName)
                {
                    sheet.NewName = _viewModel.Prefix +
                                    sheet.Name + _viewModel.Suffix;
                    if (!string.IsNullOrEmpty(_viewModel.FindValue))
                    {
                        if (sheet.NewName == sheet.Name)
                        {
                            sheet.NewName = sheet.Name.Replace(_viewModel.FindValue, _viewModel.ReplaceValue);
                        }
                        else
                        {
                            sheet.NewName = sheet.NewName.Replace(_viewModel.FindValue, _viewModel.ReplaceValue);
                        }
                    }
                }
                else
                {
                    // The same reset applies to names when name renaming is off.
                    sheet.NewName = sheet.Name;
                }
            }
        }

        /// <summary>
        /// This button and the remove button only forward to view model methods, where the queue
        /// changes happen.
        /// </summary>
        private void btnAddViews_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.AddToPrintsAll();
        }

        private void btnRemoveViews_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.AddToPrintsSelected();
        }

        /// <summary>
        /// Keeps SelectedSheetsToRename in step with the list's multi-selection by applying only
        /// the removed and added items of each change, so the collection is never rebuilt.
        /// </summary>
        private void ViewSheets_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            foreach (SheetExtensionRns item in e.RemovedItems) _viewModel.SelectedSheetsToRename.Remove(item);
            foreach (SheetExtensionRns item in e.AddedItems) _viewModel.SelectedSheetsToRename.Add(item);
        }


    

        /// <summary>
        /// Sets every selected tree entry to the opposite of the first selected entry's state, so a
        /// mixed selection becomes uniform. Example: if the first is checked and the others are
        /// not, all end up unchecked. A null or empty selection does nothing.
        /// </summary>
        private void TreeView_OnClick(object sender, RoutedEventArgs e)
        {
            if (_viewModel.SelectedSheetsExtension != null)
            {
                var first = _viewModel.SelectedSheetsExtension.FirstOrDefault();
                if (first != null)
                {
                    var isSelectedLeader = first.IsSelected;

                    foreach (var item in _viewModel.SelectedSheetsExtension)
                        item.IsSelected = !isSelectedLeader;
                }
            }
        }



        
        #endregion

        #region"Sự kiện tương tác"

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            AProcess.KAutoHelperOpenLink(e.Uri.AbsoluteUri);
        }


        #endregion

        /// <summary>
        /// Enter in the search box reruns AllSheetView on the view model, and other keys are
        /// ignored.
        /// </summary>
        private void SearchSheet_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (SearchSheet != null)
                {
                    _viewModel.AllSheetView();
                }
            }
        }


        #region"Sự kiện Up Dow table add"
        /// <summary>
        /// Moves the selected queue item one place up and keeps it selected. Nothing happens at
        /// index 0 or with no selection (-1). Example: the item at index 2 is removed and
        /// reinserted at 1.
        /// </summary>
        private void btnUpViews_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = ViewSheets.SelectedIndex;
            if (selectedIndex > 0)
            {
                var aa = _viewModel.AllSheetsToAdd[selectedIndex];
                _viewModel.AllSheetsToAdd.RemoveAt(selectedIndex);
                _viewModel.AllSheetsToAdd.Insert(selectedIndex-1, aa);
                ViewSheets.SelectedIndex = selectedIndex - 1;

            }

        }

        /// <summary>
        /// Mirrors the up move, and the bound check skips both the last item and the no-selection
        /// case.
        /// </summary>
        private void btnDownViews_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = ViewSheets.SelectedIndex;
            if (selectedIndex >= 0 && selectedIndex+1 < _viewModel.AllSheetsToAdd.Count)
            {
                var aa = _viewModel.AllSheetsToAdd[selectedIndex];
                _viewModel.AllSheetsToAdd.RemoveAt(selectedIndex);
                _viewModel.AllSheetsToAdd.Insert(selectedIndex+1, aa);
                ViewSheets.SelectedIndex = selectedIndex + 1;

            }
        }
        #endregion

        #region ambient
        /// <summary>
        /// Renumbers the queued sheets in queue order starting at MyStartValue, all inside one
        /// transaction. The transaction is rolled back on bad input or any exception and committed
        /// otherwise. Number and NewNumber are overwritten too, so later previews start from the
        /// new numbers.
        /// </summary>
        private void ButtonDanhSoTT_Click(object sender, RoutedEventArgs e)
        {
            this.ShowActivated = true;

            Transaction transaction = new Transaction(_viewModel.Doc);
            transaction.Start(string.Empty);
            try
            {
                #region Loại lỗi nhập không int

                try
                {
                    // Non-integer start text shows an error and rolls back. The transaction was
                    // started just above, so HasStarted is true and the method returns here.
                    if (!int.TryParse(MyStartValue.Text, out int aaaa) || string.IsNullOrEmpty(MyStartValue.Text))
                    {
                        System.Windows.Forms.MessageBox.Show(string.Empty, AToolLanguage.GetString(string.Empty),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        if (transaction.HasStarted())
                        {
                            transaction.RollBack();
                            return;
                        }
                    }
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(string.Empty, AToolLanguage.GetString(string.Empty),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    if (transaction.HasStarted())
                    {
                        transaction.RollBack();
                        return;
                    }
                }
                #endregion

                if (_viewModel.AllSheetsToAdd != null)
                {
                    // v runs from the start value to start + count - 1. The inner while runs once
                    // per sheet because of the break, so each sheet takes the next value.
                    int v = Convert.ToInt32(MyStartValue.Text);
                    int n = Convert.ToInt32(_viewModel.AllSheetsToAdd.Count) + v;
                    foreach (var item in _viewModel.AllSheetsToAdd)
                    {
                        while (v < n)
                        {
                            // In the first pass, values below 10 get a leading zero and others the
                            // literal GD prefix, then Regenerate updates the document before the
                            // prefixed pass.
                            if (v < 10)
                            {
                                item.Number = item.NewNumber = "0" + v;
                                item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.NewNumber);
                            }
                            else
                            {
                                item.Number = item.NewNumber = "GD" + v;
                                item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.NewNumber);
                            }
                            v++;
                            break;
                        }
                    }
                    _viewModel.Doc.Regenerate();
                }

                // The second pass repeats the sequence with MyPrefix.Text in front, zero-padding
                // only values below 10. Example: start 8 with three sheets and prefix "A" gives
                // "08", "09", "GD10" in the first pass and "A08", "A09", "A10" in the second.
                if (_viewModel.AllSheetsToAdd != null)
                    {
                        int v = Convert.ToInt32(MyStartValue.Text);
                        int n = Convert.ToInt32(_viewModel.AllSheetsToAdd.Count) + v;
                        foreach (var item in _viewModel.AllSheetsToAdd)
                        {
                            while (v < n)
                            {
                                if (v < 10)
                                {
                                    item.Number = item.NewNumber = MyPrefix.Text+"0" + v;
                                    item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.NewNumber);
                                }
                                else
                                {
                                    item.Number = item.NewNumber = MyPrefix.Text + v;
                                    item.ViewSheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(item.NewNumber);
                                }
                                v++;
                                break;
                            }
                        }
                    }

                    // This information message is shown after both passes and before the commit.
                    System.Windows.Forms.MessageBox.Show(string.Empty, AToolLanguage.GetString(string.Empty),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);


            }
            catch
            {
                // Any exception from either pass discards all numbering done in this transaction.
                System.Windows.Forms.MessageBox.Show(string.Empty, AToolLanguage.GetString(string.Empty),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                transaction.RollBack();
                return;
            }

            transaction.Commit();
            
        }
        #endregion
        /// <summary>
        /// Escape closes the window with DialogResult true. Setting DialogResult requires the
        /// window to have been opened with ShowDialog, since WPF throws otherwise.
        /// </summary>
        private void SheetRenameWindow_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Duplication is done entirely by the view model's DuplicateSheets.
        /// </summary>
        private void btnDuplicateSheets_Click(object sender, RoutedEventArgs e)
        {
           
            _viewModel.DuplicateSheets();
        }
    }
}
