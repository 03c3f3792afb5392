using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Ads;
using Autodesk.Revit.DB;
using Forms = System.Windows.Forms;

namespace ATool3.UI.WallFinishes
{
    /// <summary>Creates the wall finishes with a progress bar and a Stop button (twin of
    /// ProgressCreateFloorFinishesWindow).</summary>
    public partial class ProgressCreateWallFinishesWindow : Window
    {
        private readonly AConstraint _aConstraint = new AConstraint();
        private readonly CreateWallFinishesViewModel _viewModel;
        private bool _running;
        private bool _stopRequested;

        public ProgressCreateWallFinishesWindow(CreateWallFinishesViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = _aConstraint.IconWindow;
            TransG = new TransactionGroup(_viewModel.Doc);
        }

        public TransactionGroup TransG { get; set; }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            if (TransG.Status != TransactionStatus.Uninitialized) return;
            TransG.Start("A.Tool - Create Wall Finishes");
            var lib = new CreateWallFinishesLib(_viewModel.Doc)
            {
                Step = (room, percent) =>
                {
                    _viewModel.Notification = room.Name;
                    _viewModel.Percent = _viewModel.PgValue = percent;
                    Dispatcher.Invoke(() => { }, DispatcherPriority.Background);
                    return TransG.HasStarted() && !_stopRequested;
                }
            };
            _running = true;
            if (_viewModel.RadioButtonParameter)
            {
                foreach (var row in _viewModel.AllParameterTypeExtensions)
                {
                    if (_stopRequested) break;
                    var rooms = CreateWallFinishesLib.RoomsByParameter(_viewModel.Doc, row.SelectedParameter, row.ParameterValue);
                    if (rooms.Count > 0)
                        lib.CreateWallFinishesByRooms(rooms, row.AllWallType.FirstOrDefault(t => t.IsSelected)?.WallType,
                            row.WallHeightValue, row.WallBaseOffsetValue);
                }
            }
            else
            {
                var rooms = _viewModel.RadioButtonPick ? _viewModel.AllRoomsToPick : _viewModel.Doc.GetAllRooms(true);
                lib.CreateWallFinishesByRooms(rooms, _viewModel.AllWallType.FirstOrDefault(t => t.IsSelected)?.WallType,
                    _viewModel.WallHeightValue, _viewModel.WallBaseOffsetValue);
            }
            _running = false;
            if (_stopRequested)
            {
                Stop_OnClick(sender, new RoutedEventArgs());
                return;
            }
            if (TransG.HasStarted())
            {
                TransG.Assimilate();
                Close();
                Forms.MessageBox.Show($@"Created {lib.SuccessWall} walls. {lib.FailWall} failed.",
                    AToolLanguage.GetString("AToolResult"),
                    Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Information);
            }
        }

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
                Forms.MessageBox.Show("Wall finishes cancelled!", AToolLanguage.GetString("AToolResult"),
                    Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Error);
            }

            Close();
        }
    }
}
