/*
 * Code-behind for the door and window legend dialog. One Create click runs a single Revit
 * transaction inside a transaction group, on the UI thread. For each selected legend entry it
 * duplicates a legend view and fills in its tags, components, detail lines and dimensions through
 * LegendLib, updating the progress bar as it goes. Stop and window closing roll the group back
 * while it is open. The loop checks the group's started state on every pass and breaks once it has
 * been rolled back. The progress counter is shared with the selection handlers, which reset it and
 * show the current selection count.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Autodesk.Revit.DB;

namespace Ads;

public partial class DoorWinLegendWindow : Window
{
    private DoorWinLegendViewModel _viewModel;
    /// <summary>
    /// Supplies the window icon.
    /// </summary>
    private readonly AConstraint _gdConstraint = new(null);
    /// <summary>
    /// Created once per window in the constructor and started by each Create run. Rolling it back
    /// discards everything the run wrote, and also marks it as not started, which the creation loop
    /// uses as its stop signal.
    /// </summary>
    private readonly TransactionGroup _transactionGroup;
    /// <summary>
    /// Kept in a field so that Stop and window closing can roll back the open transaction before
    /// rolling back the group.
    /// </summary>
    private Transaction _transaction;

    public DoorWinLegendWindow(DoorWinLegendViewModel viewModel)
    {
        InitializeComponent();
        
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);

        _viewModel = viewModel;
        DataContext = viewModel;
        Icon = _gdConstraint.IconWindow; // Set the window icon

        Title = AToolLanguage.GetString(Tab2Component.chmTabDoorWinLegend2); // Set the window title

        _transactionGroup = new TransactionGroup(_viewModel.Doc, "Create Door Window Legend");
    }

    private void DoorWinLegend_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            // Closing raises the Closing handler, which rolls back any run still in progress.
            DialogResult = true;
            Close();
        }
    }

    /// <summary>
    /// Count of items processed in the current run, read by UpdateProgress against the progress bar
    /// maximum. The selection handlers reset it to zero.
    /// </summary>
    private double progress = 0;

    private void ButtonCreate_OnClick(object sender, RoutedEventArgs e)
    {
        // Nothing is created and no transaction is opened unless at least one entry is ticked.
        if (!_viewModel.SelectedElmViewModel.AllDoorWinLegend.Any(d => d.IsSelected))
        {
            MessageBox.Show(LegendComponent.nhChuaChonSongCua, AToolLanguage.GetString(Tab2Component.chmTabDoorWinLegend2), MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        // Disabling the button also makes the selection and mouse-move handlers leave the status
        // text alone during the run.
        _viewModel.IsEnableButton = false;

        // Holds the first duplicated view, which becomes the active view after a successful
        // commit.
        View viewSection = null;

        try
        {
            // The base legend view is created before the group starts, so the group does not cover
            // this step.
            var legendView = _viewModel.CreateLegendView(); // Create new legend view
            // The maximum equals the number of ticked entries. For example, 4 ticked entries give
            // a maximum of 4, and each UpdateProgress call adds 1 toward it.
            MyProgressBar.Maximum = _viewModel.SelectedElmViewModel.AllDoorWinLegend.Count(d => d.IsSelected) * 1.0;
            progress = 0;

            _transactionGroup.Start();

            var transaction = _transaction = new Transaction(_viewModel.Doc);
            transaction.Start("Create Window Legend");
            
            // Hands the bar to LegendLib so that its helpers can report progress on the same
            // control.
            LegendLib.ProgressBar = MyProgressBar;

            // Collects one line per failed entry so that all failures can be reported together
            // after the commit.
            var numberFamilyExist = "";
            foreach (var legendExtension in _viewModel.SelectedElmViewModel.AllDoorWinLegend)
            {
                // Stop or window closing runs while UpdateProgress pumps the dispatcher and rolls
                // the group back. HasStarted then turns false, and the loop breaks without
                // touching the remaining entries.
                if (_transactionGroup.HasStarted())
                {
                    if (legendExtension.IsSelected)
                    {
                        UpdateProgress(legendExtension.TypeMark + " " + legendExtension.Name);
                        try
                        {
                            // Each ticked entry gets its own copy of the legend view. The Get
                            // calls below look up the elements on that copy, and the Set calls
                            // adjust them to match the entry.
                            var newView = _viewModel.DuplicateLegend(legendExtension, legendView);

                            viewSection ??= newView;
                            var textPosition = new XYZ(0, 0, 0);
                            
                            var genericTag = LegendLib.GetGenericTag(_viewModel.Doc, newView);
                            var daPara = LegendLib.GetParaTag(_viewModel.Doc, newView);
                            var dimDoor = LegendLib.GetDimDoor(_viewModel.Doc, newView);
                            var semirComponent = LegendLib.GetSemirComponent(_viewModel.Doc, newView);
                            var semiopComponent = LegendLib.GetSemiopComponent(_viewModel.Doc, newView);
                            var semiComponent = LegendLib.GetSemiComponent(_viewModel.Doc, newView);
                            var legend2DComponent = LegendLib.GetLegend2DComponent(_viewModel.Doc, newView);
                            var detailLine = LegendLib.GetDetailLine(_viewModel.Doc, newView);
                            var dimensions = LegendLib.GetDimensions(_viewModel.Doc, _viewModel.SettingDeploymentViewModel.IsDim, newView);

                            if (semiComponent != null)
                            {
                                LegendLib.SetSemiComponent(_viewModel.Doc, semiComponent, legendExtension,
                                    _viewModel.SettingDeploymentViewModel.IsFront, semirComponent);
                            }

                            if (legend2DComponent != null)
                            {
                                // textPosition is passed by ref. Whatever position this call
                                // leaves in it is later used to place the parameter tag text.
                                LegendLib.SetLegend2DComponent(_viewModel.Doc, legend2DComponent, legendExtension, _viewModel.SettingDeploymentViewModel.IsDim, semiopComponent, dimensions, newView, ref textPosition, _viewModel.SettingDeploymentViewModel.IsFloor);
                            }

                            if (_viewModel.SettingDeploymentViewModel.IsDim)
                            {
                                LegendLib.SetDimensionType(_viewModel.Doc, _viewModel.SettingDeploymentViewModel.SelectedType, dimensions, legendExtension);
                            }
                            else
                            {
                                // With dimensions turned off, the dimensions found on the copied
                                // view are deleted inside the same transaction.
                                dimensions.ForEach(x => _viewModel.Doc.Delete(x.Id));
                            }

                            if (detailLine != null)
                            {
                                LegendLib.SetDetailLine(_viewModel.Doc, detailLine, legendExtension);
                            }

                            if (genericTag != null)
                            {
                                LegendLib.SetGenericTag(_viewModel.Doc, genericTag, legendExtension, _viewModel.SettingDeploymentViewModel);
                            }

                            if (daPara != null)
                            {
                                LegendLib.SetParaTag(_viewModel.Doc, daPara, legendExtension, _viewModel.SettingDeploymentViewModel, _viewModel.SelectedParaViewModel, textPosition);
                            }

                            if (dimDoor != null)
                            {
                                LegendLib.SetDimDoor(_viewModel.Doc, dimDoor, legendExtension, _viewModel.SettingDeploymentViewModel, _viewModel.SelectedParaViewModel);
                            }
                        }
                        catch (Exception a)
                        {
                            // A failure affects only this entry. It is shown right away, recorded
                            // for the summary, and the loop moves on to the next entry.
                            numberFamilyExist += "\n" + legendExtension.TypeMark + " " + legendExtension.Name + " (" + a.Message + ")\n";
                            MessageBox.Show(a.ToString(), Tab2Component.chmTabDoorWinLegend2, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // Still started means the loop ran to the end without Stop or closing. Otherwise the
            // rollback has already happened and only the progress value is reset.
            if (_transactionGroup.HasStarted())
            {
                transaction.Commit();
                _transactionGroup.Commit();

                _viewModel.Message = LegendComponent.nhHoanThanhTaoLegendCua;
                // Forces the display to read complete, for example "(4/4) 100", whatever the last
                // counter value was.
                _viewModel.Percent = "(" + MyProgressBar.Maximum + "/" + MyProgressBar.Maximum + ") " + 100;
                _viewModel.Value = MyProgressBar.Maximum;

                try
                {
                    // Any exception from switching the active view is ignored, so the committed
                    // legends stay in place.
                    _viewModel.UiDoc.ActiveView = viewSection;
                }
                catch (Exception)
                {
                    // ignored
                }

                // If any entry failed, the summary lists those entries instead of the success
                // message.
                if (!string.IsNullOrEmpty(numberFamilyExist))
                {
                    MessageBox.Show(numberFamilyExist, AToolLanguage.GetString(Tab2Component.chmTabDoorWinLegend2), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show(LegendComponent.nhHoanThanhTaoLegendCua, AToolLanguage.GetString(Tab2Component.chmTabDoorWinLegend2), MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                _viewModel.Value = 0;
                if (transaction.HasStarted()) transaction.RollBack();
            }
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.ToString(), Tab2Component.chmTabDoorWinLegend2, MessageBoxButton.OK, MessageBoxImage.Error);

            // Rolls back the whole group if it is still open. Setting DialogResult then ends the
            // dialog with a false result.
            if (_transactionGroup.HasStarted())
            {
                _transactionGroup.RollBack();
                _viewModel.Value = 0;
                DialogResult = false;
            }
        }

        // Runs after success, stop or error, so the Create button is always enabled again.
        _viewModel.IsEnableButton = true;
    }

    internal void UpdateProgress(string text)
    {
        _viewModel.Message = text;

        // Called once per ticked entry before its view is built, so the counter shows the entry
        // now being processed.
        progress += 1;

        // For example, progress 2 with a maximum of 3 gives 66.67, which rounds to 67 and displays
        // as "(2/3) 67".
        var percent = progress / MyProgressBar.Maximum * 100;
        percent = Math.Round(percent, 0);

        _viewModel.Percent = "(" + progress + "/" + MyProgressBar.Maximum + ") " + percent;

        // Invoking at Background priority from the UI thread waits while the dispatcher renders
        // the bar and handles pending input, such as a Stop click, before the loop continues.
        MyProgressBar.Dispatcher.Invoke(() => { _viewModel.Value = progress; }, System.Windows.Threading.DispatcherPriority.Background);
    }

    private void DoorWinLegendWindow_OnClosing(object sender, CancelEventArgs e)
    {
        // Closing mid-run discards all work: first the open transaction, then the group.
        if (_transactionGroup.HasStarted())
        {
            if (_transaction.HasStarted()) _transaction.RollBack();
            _transactionGroup.RollBack();
            MessageBox.Show(LegendComponent.iroTransactionGroupLegend, AToolLanguage.GetString(Tab2Component.chmTabDoorWinLegend2), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void Stop_OnClick(object sender, RoutedEventArgs e)
    {
        if (_transactionGroup.HasStarted())
        {
            // The transaction is rolled back before the group, because the group cannot be rolled
            // back while a transaction inside it is still open.
            if (_transaction.HasStarted()) _transaction.RollBack();
            _transactionGroup.RollBack();

            _viewModel.Message = LegendComponent.nhDaHuyTao;
            _viewModel.Percent = "(" + 0 + "/" + MyProgressBar.Maximum + ") " + 0;
            _viewModel.Value = 0;
            MessageBox.Show(LegendComponent.nhDaHuyTaoLegend, AToolLanguage.GetString(Tab2Component.chmTabDoorWinLegend2), MessageBoxButton.OK, MessageBoxImage.Error);
            _viewModel.IsEnableButton = true;
        }
    }

    private void Selector_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        // Status updates here only while no run is active, so progress text is not overwritten
        // mid-run.
        if (_viewModel.IsEnableButton)
        {
            var count =
                _viewModel.SelectedElmViewModel.AllDoorWinLegend.Count(l => l.IsSelected);
            _viewModel.Percent = "(" + count + ")";
                
            progress = 0;
            _viewModel.Message =
                "(" + count + ") Legends " +
                " & (" + _viewModel.SelectedParaViewModel.AllParameterToAdd.Count;
        }
    }

    private void UIElement_OnMouseMove(object sender, MouseEventArgs e)
    {
        // Same refresh as on selection change, triggered by mouse movement over the element.
        if (_viewModel.IsEnableButton)
        {
            var count =
                _viewModel.SelectedElmViewModel.AllDoorWinLegend.Count(l => l.IsSelected);
            _viewModel.Percent = "(" + count + ")";
                
            progress = 0;
            _viewModel.Message =
                "(" + count + ") Legends " +
                " & (" + _viewModel.SelectedParaViewModel.AllParameterToAdd.Count;
        }
    }

    private void DoorWinLegendWindow_OnClosed(object sender, EventArgs e)
    {
        // Runs after every close, whether the run succeeded, was stopped or never started.
        _viewModel.ClearUnusedSubCategoryDoorWinLegend();
    }

    private void ResetSetting_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.ResetSetting();
    }
}
