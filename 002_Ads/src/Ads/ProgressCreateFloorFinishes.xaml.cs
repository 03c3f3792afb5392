/*
 * Creates finish floors from room boundaries inside one transaction group, driven by a WPF
 * progress window the first time it is activated. Rooms come from a picked list, from all rooms,
 * or from per-row parameter matches. Each batch runs in its own transaction under a failure
 * preprocessor. CountWork sizes the progress bar, and the same steps are counted while floors are
 * built. The group is assimilated when the run finishes and rolled back when Stop is requested.
 * The remaining classes are view-model rows for parameter filters and floor-type choices with
 * previews, plus a settings holder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Line = Autodesk.Revit.DB.Line;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using Forms = System.Windows.Forms;
using Autodesk.Revit.DB.Architecture;

namespace Ads
{
    public partial class ProgressCreateFloorFinishesWindow : Window
    {
        /// <summary>
        /// Supplies the window icon here and, elsewhere, the settings folder path.
        /// </summary>
        private readonly AConstraint _GDConstraint = new();
        private readonly CreateFloorFinishesViewModel _viewModel;
        /// <summary>
        /// True while MainWindow_Activated is creating floors; during that time Stop_OnClick only
        /// raises _stopRequested.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Checked before each room, so a stop takes effect between rooms rather than partway
        /// through one.
        /// </summary>
        private bool _stopRequested;

        public ProgressCreateFloorFinishesWindow(CreateFloorFinishesViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = _GDConstraint.IconWindow;

            // The group is created but not started, so its Uninitialized status can mark that the
            // work has not run yet.
            TransG = new TransactionGroup(_viewModel.Doc);
        }

        public TransactionGroup TransG { get; set; }
        public int SucessFloor { get; set; }
        public int FailFloor { get; set; }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            // Activated fires every time the window regains focus, for example after a message
            // box, so this check makes the creation run only once.
            if (TransG.Status != TransactionStatus.Uninitialized) return;
            TransG.Start("Tạo sàn hoàn thiện");
            SucessFloor = 0;
            FailFloor = 0;
            _running = true;
            // The flags are tested in order, so only the first true mode runs.
            if (_viewModel.RadioButtonPick)
            {
                // If no type is selected, floorType is null, and every Floor.Create call fails
                // into a catch and is counted as a failure.
                FloorType floorType = _viewModel.AllFloorType.FirstOrDefault(f => f.IsSelected)?.FloorType;
                CreateFloorFinishesByRooms(_viewModel.AllRoomsToPick, floorType, _viewModel.FloorBaseOffsetValue.MmStringToFeet());
            }
            else if (_viewModel.RadioButtonAll)
            {
                // The room list is fetched fresh, and each call to CreateFloorFinishesByRooms
                // resets the progress bar for its own batch.
                var allRooms = _viewModel.Doc.GetAllRooms(true);
                FloorType floorType = _viewModel.AllFloorType.FirstOrDefault(f => f.IsSelected)?.FloorType;
                CreateFloorFinishesByRooms(allRooms, floorType, _viewModel.FloorBaseOffsetValue.MmStringToFeet());
            }
            else if (_viewModel.RadioButtonParameter)
            {
                // Each row is processed independently, and an exception in one row skips only that
                // row.
                foreach (var parameterModel in _viewModel.AllParameterTypeExtensions)
                    try
                    {
                        var selectedParameter = parameterModel.SelectedParameter;
                        var parameterValue = parameterModel.ParameterValue;
                        var floorBaseOffsetValue = parameterModel.FLoorBaseOffsetValue.MmStringToFeet();
                        var floorType = parameterModel.AllFloorType.FirstOrDefault(t => t.IsSelected)?.FloorType;
                        var allRooms = _viewModel.Doc.GetAllRooms(false);
                        var roomPicks = new List<Room>();
                        // The first AllParameter entry is compared through AsValueString. Other
                        // parameters use AsString when stored as text, otherwise AsValueString.
                        if (selectedParameter.Equals("Tên"))
                        {
                            foreach (var room in allRooms)
                                try
                                {
                                    // A room lacking the parameter, or with a null value, throws
                                    // here and is silently left out. Equals is an exact,
                                    // case-sensitive comparison, so "101" does not match "101 ".
                                    if (room.LookupParameter(selectedParameter).AsValueString().Equals(parameterValue)) roomPicks.Add(room);
                                }
                                catch
                                {
                                    // ignored
                                }
                        }
                        else
                        {
                            foreach (var room in allRooms)
                                try
                                {
                                    var parameter = room.LookupParameter(selectedParameter);
                                    if ((parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString()).Equals(parameterValue)) roomPicks.Add(room);
                                }
                                catch
                                {
                                    // ignored
                                }
                        }

                        // Rows with no matching room open no transaction at all.
                        if (roomPicks.Count > 0) CreateFloorFinishesByRooms(roomPicks, floorType, floorBaseOffsetValue);
                    }
                    catch
                    {
                        // ignored
                    }
            }

            // Clearing _running first makes the replayed Stop_OnClick take its rollback branch
            // instead of just setting the flag again.
            _running = false;
            if (_stopRequested)
            {
                Stop_OnClick(sender, new RoutedEventArgs());
                return;
            }
            // Assimilate merges every committed inner transaction into a single undo entry.
            if (TransG.HasStarted())
            {
                TransG.Assimilate();
                Close();
                Forms.MessageBox.Show($@"Tạo thành công {SucessFloor} sàn. {FailFloor} không thành công.",
                    AToolLanguage.GetString("AToolResult"),
                    Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Information);
            }
        }


        /// <summary>
        /// Builds one transaction for the whole batch. For each room it turns every boundary loop
        /// into a CurveLoop and creates a floor of the given type on the room's level. It then sets
        /// the height offset and clears the structural flag. SucessFloor and FailFloor accumulate
        /// across batches.
        /// </summary>
        private void CreateFloorFinishesByRooms(List<Room> allRooms, FloorType floorType, double offsetValue)
        {
            double currentValue = 0;
            // Each room adds one step, each loop one more, and each segment one more. A room with
            // a single four-segment loop counts 1 + 1 + 4 = 6.
            progressBar.Maximum = allRooms.CountWork();
            var floorOpenings = new List<FloorToCreateOpeningExtention>();
            var tran = new Transaction(_viewModel.Doc);
            var failOpions = tran.GetFailureHandlingOptions();
            failOpions.SetFailuresPreprocessor(new DeleteWarningSuperTB());
            tran.Start("A.Tool - Create Floor Frinishes");
            tran.SetFailureHandlingOptions(failOpions);
            foreach (var room in allRooms)
                if (TransG.HasStarted() && !_stopRequested)
                {
                    _viewModel.Notification = room.Name;
                    currentValue += 1;
                    _viewModel.Percent = currentValue / progressBar.Maximum * 100;
                    // Running the update through the dispatcher at Background priority lets queued
                    // UI work, such as a repaint or a Stop click, run while this loop blocks the
                    // UI thread.
                    progressBar.Dispatcher?.Invoke(() => progressBar.Value = currentValue, System.Windows.Threading.DispatcherPriority.Background);
                    try
                    {
                        // Such rooms count as neither success nor failure, and CountWork likewise
                        // adds only their single step.
                        if (room is null || room.UnboundedHeight == 0) continue;
                        var level = room.Level;
                        var opt = new SpatialElementBoundaryOptions();
                        var boundarys = room.GetBoundarySegments(opt);
                        var roomArray = new CurveArray();
                        var roomCurveLoops = new List<CurveLoop>();
                        // All loops go to Floor.Create together, so inner loops become openings in
                        // the floor outline.
                        if (boundarys.Count != 0)
                            for (var loop = 0; loop < boundarys.Count; loop++)
                            {
                                _viewModel.Notification = room.Name;
                                currentValue += 1;
                                _viewModel.Percent = currentValue / progressBar.Maximum * 100;
                                progressBar.Dispatcher?.Invoke(() => progressBar.Value = currentValue, System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    var curveLoopEdit = new CurveLoop();
                                    foreach (var segment in boundarys[loop])
                                    {
                                        _viewModel.Notification = room.Name;
                                        currentValue += 1;
                                        _viewModel.Percent = currentValue / progressBar.Maximum * 100;
                                        progressBar.Dispatcher?.Invoke(() => progressBar.Value = currentValue, System.Windows.Threading.DispatcherPriority.Background);
                                        // CurveLoop.Append throws when a curve does not continue
                                        // the loop. That drops the loop, counts one failure, and
                                        // lets the room still get a floor from its other loops.
                                        curveLoopEdit.Append(segment.GetCurve());
                                    }

                                    // An empty loop is left out so Floor.Create is not handed a
                                    // loop with no curves.
                                    if (curveLoopEdit.Count() != 0) roomCurveLoops.Add(curveLoopEdit);
                                }
                                catch
                                {
                                    FailFloor++;
                                }
                            }

                        try
                        {
                            var floor = Floor.Create(_viewModel.Doc, roomCurveLoops, floorType.Id, level.Id);
                            floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(offsetValue);
                            // Setting the integer parameter to 0 marks the floor as
                            // non-structural.
                            floor.get_Parameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL).Set(0);
                            SucessFloor++;
                        }
                        catch (Exception)
                        {
                            FailFloor++;
                            continue;
                        }
                    }
                    catch
                    {
                        FailFloor++;
                    }
                }
                else
                {
                    // Once stopped, the remaining rooms are neither counted nor advanced on the
                    // progress bar.
                    break;
                }

            // A stopped batch is rolled back, so floors created earlier in it are discarded.
            // Batches committed before the stop stay inside the group until Stop_OnClick rolls the
            // group back.
            if (TransG.HasStarted() && !_stopRequested)
            {
                if (tran.HasStarted()) tran.Commit();
            }
            else
            {
                if (tran.HasStarted()) tran.RollBack();
            }
        }

        /// <summary>
        /// While work is running, this only records the request, and MainWindow_Activated calls it
        /// again afterwards. Otherwise it rolls back the whole group, undoing every committed
        /// batch, and closes.
        /// </summary>
        private void Stop_OnClick(object sender, RoutedEventArgs e)
        {
            if (_running)
            {
                _stopRequested = true;
                return;
            }
            if (TransG.HasStarted())
            {
                TransG.RollBack();
                Forms.MessageBox.Show("Đã hủy tạo sàn hoàn thiện!",
                    AToolLanguage.GetString("AToolResult"),
                    Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Error);
            }

            Close();
        }
    }

    public static class CreateFloorFinishesLib
    {
        /// <summary>
        /// Counts one step per room, one per boundary loop, and one per segment of the first loop
        /// only. A room with a four-segment outer loop and one inner loop gives 1 + 2 + 4 = 7.
        /// Boundaries are computed here and again during creation.
        /// </summary>
        internal static double CountWork(this List<Room> modelRooms)
        {
            double CountNumber = 0;
            foreach (var room in modelRooms)
            {
                CountNumber++;
                if (room is null || room.UnboundedHeight == 0) continue;
                var opt = new SpatialElementBoundaryOptions();
                var boundarys = room.GetBoundarySegments(opt);
                if (boundarys.Count != 0)
                    for (var loop = 0; loop < boundarys.Count; loop++)
                    {
                        CountNumber++;
                        if (loop == 0)
                            foreach (var segment in boundarys[loop])
                            {
                                CountNumber++;
                            }
                    }
            }
            return CountNumber;
        }
    }

    /// <summary>
    /// Plain holder for the dialog's choices: floor-type name, the three mode flags, and the offset
    /// text.
    /// </summary>
    public class CreateFloorFinishesSetting
    {
        public string SelectedFloorTypeName { get; set; }
        public bool RadioButtonPick { get; set; }
        public bool RadioButtonAll { get; set; }
        public bool RadioButtonParameter { get; set; }
        public string FloorBaseOffsetValue { get; set; }
    }

    /// <summary>
    /// One row of the parameter mode, holding the parameter name to look up, the value to match,
    /// the offset text and a floor-type list. After construction, the first type in that list is
    /// selected.
    /// </summary>
    public class FloorFinishParameterExtension : ViewModelBase
    {
        public string _selectedParameter;
        public string _parameterValue;
        public string _floorBaseOffsetValue;
        /// <summary>
        /// Backs AllFloorType.
        /// </summary>
        private List<FloorFinishFloorTypeExtension> _allWallType;
        public FloorFinishParameterExtension(Document Doc)
        {
            // These names are passed to LookupParameter unchanged, so they must equal the rooms'
            // parameter names exactly.
            AllParameter = new ObservableCollection<string> { "Tên", "Mã số", "Mức", "Giai đoạn", "Khu vực", "Công trình", "Bộ phận", "Phòng ban", "Chucnang", "Nhom chuc nang", "Mức hoàn thiện" };
            SelectedParameter = "";
            ParameterValue = "";
            FLoorBaseOffsetValue = "0";
            AllFloorType = FloorUtils.GetAllFloorType(Doc).Select(f => new FloorFinishFloorTypeExtension(Doc, f)).ToList();
            // Throws when the document has no floor types, because First needs at least one
            // element.
            AllFloorType.First().IsSelected = true;
            OnPropertyChanged();
        }

        /// <summary>
        /// Starts a new row from an earlier one, copying only the selected parameter; offset and
        /// floor type go back to their defaults.
        /// </summary>
        public FloorFinishParameterExtension(Document Doc, FloorFinishParameterExtension last)
        {
            AllParameter = new ObservableCollection<string> { "Tên", "Mã số", "Mức", "Giai đoạn", "Khu vực", "Công trình", "Bộ phận", "Phòng ban", "Chucnang", "Nhom chuc nang", "Mức hoàn thiện" };
            SelectedParameter = last.SelectedParameter;
            FLoorBaseOffsetValue = "0";
            AllFloorType = FloorUtils.GetAllFloorType(Doc).Select(f => new FloorFinishFloorTypeExtension(Doc, f)).ToList();
            AllFloorType.First().IsSelected = true;
            OnPropertyChanged();
        }
        public ObservableCollection<string> AllParameter { get; set; }
        public string SelectedParameter
        {
            get => _selectedParameter;
            set
            {
                _selectedParameter = value;
                OnPropertyChanged();
            }
        }
        public string ParameterValue
        {
            get => _parameterValue;
            set
            {
                _parameterValue = value;
                OnPropertyChanged();
            }
        }
        public string FLoorBaseOffsetValue
        {
            get => _floorBaseOffsetValue;
            set
            {
                _floorBaseOffsetValue = value;
                OnPropertyChanged();
            }
        }
        public List<FloorFinishFloorTypeExtension> AllFloorType
        {
            get => _allWallType;
            set
            {
                _allWallType = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Selection lives in each entry's IsSelected flag. Setting a value selects that entry and
        /// clears all others, and a value not in the list leaves nothing selected, so the getter
        /// then returns null.
        /// </summary>
        public FloorFinishFloorTypeExtension SelectedFloorType
        {
            get => AllFloorType.FirstOrDefault(t => t.IsSelected);
            set
            {
                foreach (var floorType in AllFloorType) floorType.IsSelected = floorType == value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// One floor type as shown in a selection list, with its name, family name, selection flag and
    /// preview image.
    /// </summary>
    public class FloorFinishFloorTypeExtension : ViewModelBase
    {
        private string _name;
        private string _familyName;
        private bool _isSelected;
        private FloorType _floorType;
        private System.Windows.Media.Imaging.BitmapFrame _bitmapImage;

        public FloorFinishFloorTypeExtension(Document doc, FloorType floorType)
        {
            FloorType = floorType;
            Name = FloorType.Name;
            FamilyName = FloorType.FamilyName;
            IsSelected = false;
            try
            {
                var tempPath = Path.Combine(new AConstraint().SettingFolder, "Temp");
                DirUtils.CreateDirectory(tempPath);
                // The preview file is written into the shared Temp folder, which the command
                // deletes after its dialog closes.
                var getImage = GetImageFamilyType.LoadImagePreviewBitmapFrame(doc, FloorType, 60, tempPath);
                if (getImage != null) BitmapImage = getImage;
            }
            catch
            {
                // A preview that fails to load leaves the entry usable without an image.
                BitmapImage = null;
            }
        }

        public FloorType FloorType
        {
            get => _floorType;
            set
            {
                _floorType = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        public string FamilyName
        {
            get => _familyName;
            set
            {
                _familyName = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }
        public System.Windows.Media.Imaging.BitmapFrame BitmapImage
        {
            get => _bitmapImage;
            set
            {
                _bitmapImage = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Pairs a floor with a curve array; the constructor only stores both.
    /// </summary>
    public class FloorToCreateOpeningExtention : ViewModelBase
    {
        public FloorToCreateOpeningExtention(Floor floor, CurveArray crvOpeningArray)
        {
            Floor = floor;
            CrvOpeningArray = crvOpeningArray;
        }

        public Floor Floor { get; set; }
        public CurveArray CrvOpeningArray { get; set; }
    }
}
