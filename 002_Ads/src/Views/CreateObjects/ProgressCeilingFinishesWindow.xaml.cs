/*
 * Runs ceiling creation once, when the progress window is first activated, inside one
 * TransactionGroup that is started there. The view model's radio flags pick the rooms: picked
 * rooms, all rooms, or one batch per parameter row whose value matches. Each batch goes through
 * CreateCeilingFinishesByRooms, which opens its own transaction, builds a ceiling from each room's
 * boundary loops and updates the progress bar and success and failure counts. At the end the group
 * is assimilated and a summary shown; Stop rolls the whole group back.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using System.IO;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Ads;

public partial class ProgressCeilingFinishesWindow
{
    private readonly AConstraint _aConstraint = new AConstraint();
    private CreateCeilingFinishesViewModel _viewModel;
    /// <summary>
    /// Built in the constructor but only started on activation, so its Uninitialized status marks
    /// that no run has happened yet.
    /// </summary>
    public TransactionGroup TranG { get; set; }

    public ProgressCeilingFinishesWindow(CreateCeilingFinishesViewModel viewModel)
    {
        InitializeComponent();
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        _viewModel = viewModel;
        DataContext = viewModel;
        Icon = _aConstraint.IconWindow;
        TranG = new TransactionGroup(_viewModel.Doc);
    }

    /// <summary>
    /// Counts across every batch of the run; a room whose loop fails but whose ceiling is still
    /// created adds to both.
    /// </summary>
    public int SucessCeiling { get; set; }
    public int FailCeiling { get; set; }

    private void MainWindow_Activated(object sender, EventArgs e)
    {
        // Activated fires each time the window regains focus; this guard keeps the creation from
        // running more than once.
        if (TranG.Status != TransactionStatus.Uninitialized) return;
        TranG.Start("A Tool - Create Ceiling Finishes by Rooms");
        SucessCeiling = 0;
        FailCeiling = 0;
        try
        {
            if (_viewModel.RadioButtonPick)
            {
                var ceilingType = _viewModel.AllCeilingType
                    .FirstOrDefault(f => f.IsSelected)?.CeilingType;
                // A null ceilingType, when nothing is selected, makes every room count as a
                // failure inside CreateCeilingFinishesByRooms.
                CreateCeilingFinishesByRooms(_viewModel.AllRoomsToPick, ceilingType,
                    AUnitUtils.MmToFeet(_viewModel.CeilingBaseOffsetValue));
            }
            else if (_viewModel.RadioButtonAll)
            {
                var allRooms = RoomUtils.GetAllRooms(_viewModel.Doc);
                var ceilingType = _viewModel.AllCeilingType
                    .FirstOrDefault(f => f.IsSelected)?.CeilingType;
                CreateCeilingFinishesByRooms(allRooms, ceilingType,
                    AUnitUtils.MmToFeet(_viewModel.CeilingBaseOffsetValue));
            }
            else if (_viewModel.RadioButtonParameter)
            {
                // Rows are handled one at a time and each fetches all rooms again, so a room
                // matching several rows gets a ceiling for each.
                foreach (var param in _viewModel.AllParameterTypeExtensions)
                {
                    try
                    {
                        var paraName = param.SelectedParameter;
                        var paraValue = param.ParameterValue;
                        var base_Offset = AUnitUtils.MmToFeet(param.CeilingBaseOffsetValue);
                        var ceilingType = param.AllCeilingType.FirstOrDefault(t => t.IsSelected)?.CeilingType;
                        var allRooms = RoomUtils.GetAllRooms(_viewModel.Doc, false);
                        var roomsToPick = new List<Room>();
                        // Number is compared through AsValueString, while other parameters use
                        // AsString for string storage and AsValueString otherwise.
                        if (paraName.Equals("Number"))
                        {
                            foreach (var room in allRooms)
                            {
                                try
                                {
                                    // A room without the parameter, or with no value string,
                                    // throws here and is skipped by the empty catch.
                                    if (room.LookupParameter(paraName).AsValueString().Equals(paraValue))
                                    {
                                        roomsToPick.Add(room);
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }
                        else
                        {
                            foreach (var room in allRooms)
                            {
                                try
                                {
                                    var parameter = room.LookupParameter(paraName);
                                    if ((parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString()).Equals(paraValue))
                                    {
                                        roomsToPick.Add(room);
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }

                        // Rows that match no room start no transaction and change neither counter.
                        if (roomsToPick.Count > 0)
                        {
                            CreateCeilingFinishesByRooms(roomsToPick, ceilingType, base_Offset);
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }

        // False if Stop has already rolled the group back, in which case no summary is shown.
        if (TranG.HasStarted())
        {
            // Assimilate merges the batch transactions into one undo entry named as the group was
            // started.
            TranG.Assimilate();
            Close();
            MessageBox.Show("Ceiling Finishes Created: " + SucessCeiling + "\n" + "Ceiling Finishes Failed: " +
                            FailCeiling, AToolLanguage.GetString("ProcessCompleted"),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Creates one ceiling per usable room in a single transaction; progress moves by 1 per room,
    /// per boundary loop and per segment of each loop.
    /// </summary>
    private void CreateCeilingFinishesByRooms(List<Room> allRooms, CeilingType ceilingType, double offsetValue)
    {
        double value = 0;
        // CountProgressSteps counts the same steps, except that it counts segments of the first
        // loop only.
        ProgressBar.Maximum = allRooms.CountProgressSteps();
        List<CeilingToCreateOpeningExtention> lsVt = [];
        var transactionSuper = new Transaction(_viewModel.Doc);
        transactionSuper.Start("Create Ceiling Super");
        var failureHandlingOptions = transactionSuper.GetFailureHandlingOptions();
        // Failures raised in this transaction are handed to DeleteWarningSuperTB instead of being
        // shown to the user.
        failureHandlingOptions.SetFailuresPreprocessor(new DeleteWarningSuperTB());
        transactionSuper.SetFailureHandlingOptions(failureHandlingOptions);
        foreach (var room in allRooms)
        {
            _viewModel.Notification = $"{room.Name}";
            value += 1;
            _viewModel.Percent = value / ProgressBar.Maximum * 100;
            // Invoking at Background priority lets higher-priority dispatcher work such as
            // rendering run first, so the bar repaints while the loop holds the UI thread.
            ProgressBar.Dispatcher.Invoke(
                () => ProgressBar.Value = value, DispatcherPriority.Background);
            // Once the group is no longer started, as after Stop_OnClick rolls it back, the
            // remaining rooms are skipped.
            if (TranG.HasStarted())
            {
                try
                {
                    // Null rooms and rooms with zero UnboundedHeight are passed over without
                    // touching either counter.
                    if (room != null)
                        if (room.UnboundedHeight != 0)
                        {
                            var baseLevel = room.Level;
                            var boundaryOps = new SpatialElementBoundaryOptions();
                            var crvs = room.GetBoundarySegments(boundaryOps);
                            var loops = new List<CurveLoop>();
                            if (crvs.Count != 0)
                            {
                                for (int j = 0; j < crvs.Count; j++)
                                {
                                    _viewModel.Notification = $"{room.Name}";
                                    value += 1;
                                    _viewModel.Percent = value / ProgressBar.Maximum * 100;
                                    ProgressBar.Dispatcher.Invoke(
                                        () => ProgressBar.Value = value, DispatcherPriority.Background);
                                    try
                                    {
                                        var loop = new CurveLoop();
                                        foreach (BoundarySegment bs in crvs[j])
                                        {
                                            _viewModel.Notification = $"{room.Name}";
                                            value += 1;
                                            _viewModel.Percent = value / ProgressBar.Maximum * 100;
                                            ProgressBar.Dispatcher.Invoke(
                                                () => ProgressBar.Value = value, DispatcherPriority.Background);
                                            loop.Append(bs.GetCurve());
                                        }

                                        // Only non-empty loops are kept; a loop that throws while
                                        // being built is counted as a failure and left out, but
                                        // the ceiling is still tried with the others.
                                        if (loop.Count() != 0) loops.Add(loop);
                                    }
                                    catch
                                    {
                                        FailCeiling++;
                                    }
                                }

                                try
                                {
                                    // The loops become the ceiling's profile on the room's own
                                    // level; a null ceilingType throws here and is counted as a
                                    // failure.
                                    var ceiling = Ceiling.Create(_viewModel.Doc, loops,
                                        ceilingType.Id, baseLevel.Id);
                                    // The offset arrives already converted to feet, Revit's
                                    // internal length unit.
                                    ceiling.get_Parameter(BuiltInParameter.CEILING_HEIGHTABOVELEVEL_PARAM)
                                        .Set(offsetValue);
                                    SucessCeiling++;
                                }
                                catch (Exception e)
                                {
                                    FailCeiling++;
                                }
                            }
                        }
                }
                catch
                {
                    FailCeiling++;
                }
            }
            else
            {
                break;
            }
        }

        if (TranG.HasStarted())
        {
            if (lsVt.Count != 0)
            {
                _viewModel.Doc.Regenerate();
                value = 0; // Reset progress
                ProgressBar.Maximum = lsVt.Count;
                foreach (var extension in lsVt)
                {
                    _viewModel.Notification = "Processing Openings";
                    value += 1;
                    _viewModel.Percent = value / ProgressBar.Maximum * 100;
                    ProgressBar.Dispatcher.Invoke(
                        () => ProgressBar.Value = value, DispatcherPriority.Background);
                    try
                    {
                        _viewModel.Doc.Create.NewOpening(
                            extension.Ceiling, extension.CrvOpeningArray, true);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }

            // The batch is committed only while the group is active; otherwise it is rolled back
            // so no ceilings stay outside the group.
            if (transactionSuper.HasStarted())
                transactionSuper.Commit();
        }
        else
        {
            if (transactionSuper.HasStarted())
                transactionSuper.RollBack();
        }
    }

    /// <summary>
    /// Rolls back the whole group, undoing every batch already committed in it, and always closes
    /// the window, with the message only when a group was running.
    /// </summary>
    private void Stop_OnClick(object sender, RoutedEventArgs e)
    {
        if (TranG.HasStarted())
        {
            TranG.RollBack();
            MessageBox.Show("Create Ceiling Finishes are cancelled !", AToolLanguage.GetString("Cancelled"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        Close();
    }
}
