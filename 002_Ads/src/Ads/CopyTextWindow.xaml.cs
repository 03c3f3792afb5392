/*
 * Code-behind for the WPF window that writes text-note contents into a chosen parameter of
 * elements in a chosen category, driven by the bound view model. In auto mode the OK handler
 * collects the category's elements in the active view. For each element it looks for text notes
 * whose boxes overlap the element's widened box, and when exactly one matches it writes that
 * note's text into the parameter. All of this runs in one transaction inside a transaction group,
 * with a progress bar. In pick mode the user picks a text note and then an element, repeatedly,
 * until a pick throws. Closing rolls back the group if it is still started and always saves the
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = Autodesk.Revit.DB.Grid;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;


namespace Ads
{
    public partial class CopyTextWindow
    {
        private CopyTextViewModel _viewModel;
        /// <summary>
        /// Used here only to supply the window icon.
        /// </summary>
        private AConstraint _aConstraint = new AConstraint(null);
        /// <summary>
        /// Shared by the OK and closing handlers: auto mode commits it before closing, and the
        /// closing handler rolls it back if it is still started.
        /// </summary>
        private TransactionGroup transG;

        public CopyTextWindow(CopyTextViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            this.DataContext = viewModel;
            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString(EncodeHelper.Base64DecryptFromString("QXNzaWduIFRleHQgVG8gRWxlbWVudCBQYXJhbWV0ZXI="));
            // The group is only created here; auto mode starts it after elements are found.
            transG = new TransactionGroup(_viewModel.Doc);
            // Sets the button caption and the enabled state for the mode loaded from settings.
            UpdateChecked();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Without a parameter nothing is started; the window shows an error and stays open.
            if (_viewModel.SelectedParameter == null)
            {
                MessageBox.Show(EncodeHelper.Base64DecryptFromString("Qw9uZyB0aOG7qWMgcy1ow6FjaCDEkWnhu4FuIHRow7RuZyB0aW4gaOG7hyB0aOG7kW5nIQ=="),
                    AToolLanguage.GetString(EncodeHelper.Base64DecryptFromString("VGjDtG5nIGLDoW8=")),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                if (_viewModel.IsAuto == true)
                {
                    // Only elements of the selected category that belong to the active view are
                    // considered.
                    var elems = new FilteredElementCollector(_viewModel.Doc, _viewModel.Doc.ActiveView.Id)
                        .OfCategory(_viewModel.SelectedBuiltInCategory.BuiltInCategory).ToList();
                    // An empty category returns before the group starts, so the window stays open
                    // with nothing changed.
                    if (elems.Count == 0) return;
                    pb.Maximum = elems.Count;
                    transG.Start(EncodeHelper.Base64DecryptFromString("QXNzaWduIFRleHQgdG8gRWxlbWVudCBQYXJhbWV0ZXI="));
                    var elmIntersected = new List<ElementId>();
                    // A double counter keeps the percentage division fractional, e.g. 3 of 12
                    // elements gives 3 / 12 * 100 = 25.
                    double value = 0;
                    using (Transaction t = new Transaction(_viewModel.Doc))
                    {
                        t.Start(EncodeHelper.Base64DecryptFromString("QXNzaWduIFRleHQB27lvIEVsZW1lbnQgUGFyYW1ldGVy"));
                        // The failures preprocessor is attached before any change, so it sees the
                        // failures raised when this transaction commits.
                        var warningSuppressor = new DeleteWarningSuperTB();
                        var failureHandlingOptions = t.GetFailureHandlingOptions();
                        failureHandlingOptions.SetFailuresPreprocessor(warningSuppressor);
                        t.SetFailureHandlingOptions(failureHandlingOptions);
                        foreach (var element in elems)
                        {
                            // The loop only goes on while the group is still started and breaks
                            // otherwise.
                            if (transG.HasStarted())
                            {
                                value++;
                                _viewModel.Percent = value / pb.Maximum * 100;
                                // Invoking on the dispatcher at Background priority lets pending
                                // UI work run, so the bar repaints during this synchronous loop.
                                pb.Dispatcher?.Invoke(() => pb.Value = value, System.Windows.Threading.DispatcherPriority.Background);
                                // Any exception for one element is swallowed, so that element is
                                // skipped and the rest still run.
                                try
                                {
                                    // SaiSo widens the element's box on every side before text
                                    // notes are matched.
                                    var listIntersect = element.GetTextNoteIntersectWithElement(_viewModel.Doc, _viewModel.SaiSo);
                                    // Nếu tìm được ghi chú
                                    if (listIntersect.Count == 1)
                                    {
                                        // chọn tham số 
                                        Parameter p = element.get_Parameter(_viewModel.SelectedParameter.Definition);
                                        // Elements lacking the parameter are skipped and not
                                        // counted.
                                        if (p != null)
                                        {
                                            ParameterUtils.SetValue(p, listIntersect[0].Text);
                                            // Only elements that were actually written are
                                            // collected for the report and the selection.
                                            elmIntersected.Add(element.Id);
                                        }
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        // One commit covers every element written in this run.
                        t.Commit();
                    }
                    if (transG.HasStarted())
                    {
                        transG.Commit();
                        // Setting DialogResult closes the modal window; the group is already
                        // committed, so the closing handler does not roll it back.
                        this.DialogResult = true;
                        MessageBox.Show(EncodeHelper.Base64DecryptFromString("S2V0IHF14bqjOiBHw6FuIHRow6BuaCBjw7RuZyA=") + elmIntersected.Count +
                                        EncodeHelper.Base64DecryptFromString("IC7liFR2byIK"),
                            AToolLanguage.GetString(EncodeHelper.Base64DecryptFromString("VGjDtG5nIGLDoW8=")), MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        // Selects the updated elements in Revit so the user can see which ones
                        // received text.
                        _viewModel.UiDoc.Selection.SetElementIds(elmIntersected);
                    }
                }
                else
                {
                    // Setting DialogResult first closes the window, so the picking below happens
                    // in Revit with the window gone.
                    this.DialogResult = true;
                    // Repeats note-then-element pick pairs until an exception, such as cancelling
                    // a pick, breaks the loop.
                    while (true)
                    {
                        try
                        {
                            // The first pick is limited by TextNoteSelectionFilter.
                            Reference refText = _viewModel.UiDoc.Selection.PickObject(ObjectType.Element, new TextNoteSelectionFilter(),
                                EncodeHelper.Base64DecryptFromString("Q2jhu41uIGdoaSBjaMO6"));
                            TextNote text = _viewModel.Doc.GetElement(refText) as TextNote;

                            string textValue = text.Text;
                            // The second pick is filtered by the selected category's name, and the
                            // prompt shows that name.
                            Reference refElement = _viewModel.UiDoc.Selection.PickObject(ObjectType.Element,
                                new ReOrderSelectionFilter(_viewModel.SelectedBuiltInCategory.Name), EncodeHelper.Base64DecryptFromString("Q2jhu41uIA==") + _viewModel.SelectedBuiltInCategory.Name);
                            Element ele = _viewModel.Doc.GetElement(refElement);
                            Parameter p = ele.get_Parameter(_viewModel.SelectedParameter.Definition);
                            // Each pair gets its own committed transaction, so earlier pairs stay
                            // written when a later pick is cancelled.
                            using (Transaction t = new Transaction(_viewModel.Doc))
                            {
                                t.Start(EncodeHelper.Base64DecryptFromString("Q2jhu41uIGdoaSBjaMO6"));
                                p.Set(textValue);
                                // Hiding the filled element temporarily in the active view removes
                                // it from view for the following picks.
                                _viewModel.Doc.ActiveView.HideElementTemporary(ele.Id);
                                t.Commit();
                            }
                        }
                        catch
                        {
                            // Any failure, whether a cancelled pick or an error in the pair, ends
                            // pick mode.
                            break;
                        }
                    }
                    if (transG.HasStarted())
                        transG.Assimilate();
                }
            }
        }

        /// <summary>
        /// Rolls back a group that is still started, then saves the view model's settings in every
        /// case.
        /// </summary>
        private void CopyTextWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (transG.HasStarted())
            {
                transG.RollBack();
                System.Windows.MessageBox.Show(
                    EncodeHelper.Base64DecryptFromString("4bqoYB7lt7Uga+G6v3QgdGjDumMgxJHDoyB0aOG7pWJobW9jIENoxrDGoWkgcHJvZ3JhbSAoUm9sbEJhY2sp"),
                    AToolLanguage.GetString(EncodeHelper.Base64DecryptFromString("VGjDtG5nIGLDoW8=")), MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            _viewModel.SaveSetting();
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window, which runs the closing handler.
            this.DialogResult = false;
        }

        private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            UpdateChecked();
        }

        /// <summary>
        /// Enables _selectedWall only in auto mode and switches the OK caption to match the mode.
        /// </summary>
        private void UpdateChecked()
        {
            if (_viewModel.IsAuto)
            {
                _selectedWall.IsEnabled = true;
                btnOk.Content = EncodeHelper.Base64DecryptFromString("UE9QIFREUyBLVuG6pEQ=");
            }
            else
            {
                _selectedWall.IsEnabled = false;
                btnOk.Content = EncodeHelper.Base64DecryptFromString("Q2jhu41uIGdoaSBjaMO6");
            }
        }


        private void ComboBox_OnDropDownClosed(object sender, EventArgs e)
        {
            // Reloads the parameters every time the drop-down closes, whether or not the selection
            // changed.
            _viewModel.LoadParameter();
        }
    }
}
