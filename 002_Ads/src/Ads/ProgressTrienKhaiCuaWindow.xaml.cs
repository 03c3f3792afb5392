/*
 * Shows a modal progress window that, on its first activation, creates every door entry of the
 * view model in the selected plan view and updates a progress bar. It then reports success and
 * failure counts in a Yes/No box. On Yes, it isolates the failed doors in a named view. The work
 * runs on the UI thread: Start calls BatDauTao, which calls BatDauMoTrienKhai, and that method
 * calls RunBackGround after each entry succeeds. The static value and the progress bar Pgs are the
 * shared progress state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using System.Windows.Threading;
using Autodesk.Revit.DB.Structure;
using Document = Autodesk.Revit.DB.Document;
using System.Text;

namespace Ads
{
    /// <summary>
    /// Interaction logic for ProgressTrienKhaiCuaWindow.xaml
    /// </summary>
    public partial class ProgressTrienKhaiCuaWindow : Window
    {
        /// <summary>
        /// Count of entries processed so far, shared statically with RunBackGround and reset to 0
        /// at each start.
        /// </summary>
        public static double value { get; set; }

        /// <summary>
        /// Exposes the window's Pgs bar statically once the constructor has run.
        /// </summary>
        public static ProgressBar ProgressBar { get; set; }

        private readonly AConstraint _deToolConstraint;
        private TrienKhaiCuaViewModel _viewModel;
        /// <summary>
        /// Number of entries whose creation threw an exception, counted by BatDauMoTrienKhai.
        /// </summary>
        public int I { get; set; }

        public ProgressTrienKhaiCuaWindow(TrienKhaiCuaViewModel viewModel)
        {
            _deToolConstraint = new AConstraint();

            InitializeComponent();

            #region Theme
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            #endregion

            // Centres the window in the work area, for example a 1920-wide area and a 400-wide
            // window give Left = 760.
            Left = SystemParameters.WorkArea.Width / 2 - Width / 2;
            Top = SystemParameters.WorkArea.Height / 2 - Height / 2;
            #region Khởi tạo Constructor
            _viewModel = viewModel;
            DataContext = viewModel;
            // Gán Icon cho Window
            Icon = _deToolConstraint.IconWindow;

            ProgressBar = Pgs;

            #endregion
        }

        private void ProgressWallAus_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape closes the window with a false dialog result.
                DialogResult = false;
                Close();
            }
        }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            // Unsubscribing first makes Start run only on the first activation, not each time the
            // window regains focus.
            Activated -= MainWindow_Activated;
            Start();
        }

        private void Start()
        {
            // Runs synchronously, so the window closes only after every entry has been attempted.
            BatDauTao();
            // execute the task

            DialogResult = true;
            Close();

            // The number shown as succeeded is the count of selected entries minus I, the
            // failures.
            var result =
                System.Windows.Forms.MessageBox.Show(
                    Encoding.UTF8.GetString(
                        Convert.FromBase64String("VOG7lW7EkSBjw7MgYW55IGvDrWNoIHRoxrDhu5tjIMSRxrDhu6NjIHRyaeG7g24ga2hhaSBsw6AgPyBTxJEgdHLhu5luZyBjw7NzIA==")) +
                    (_viewModel.AllCuaTrienKhai.Where(d => d.IsSelected).ToList().Count - I) + Encoding.UTF8.GetString(
                        Convert.FromBase64String("IGPhu61hLiBUacOqdSBi4buLIGzhu5dpIGzDoCA=")) + I + Encoding.UTF8.GetString(
                        Convert.FromBase64String("IGPhu61hLiBCYW4gbcOzIHRodeG7mWMgdsOgbyBjw6FjIMSRxrDhu51uZyBm4buRaSA/")),
                    Encoding.UTF8.GetString(
                        Convert.FromBase64String("VGnhur9uIMSR4buZIHRyaeG7g24ga2hhaSBjdeG7kWk=")),
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // Only when something failed does it switch to the named view and temporarily hide
                // every non-type element except the failed ones.
                if (_viewModel.AllDoorError.Count > 0)
                {
                    _viewModel.UiDoc.ActiveView =
                        ViewUtils.GetViewByName(_viewModel.Doc, Encoding.UTF8.GetString(
                            Convert.FromBase64String("MCAtIFRN4bq3dCBi4buLIGzhu5dpIGLhurFuZyA0MDA=")));
                    var idsTam = new FilteredElementCollector(_viewModel.Doc, _viewModel.Doc.ActiveView.Id)
                        .WhereElementIsNotElementType()
                        .ToElementIds().Where(i => !_viewModel.AllDoorError.Contains(i)).ToList();
                    // Revit requires temporary hiding to run inside a started transaction.
                    using (Transaction tr = new Transaction(_viewModel.Doc))
                    {
                        tr.Start(Encoding.UTF8.GetString(
                            Convert.FromBase64String("QMOzIHPhu6cgZOG7pW5nIENob3NlIHbDoCDhuqFuIHThuqFt")));
                        _viewModel.Doc.ActiveView.HideElementsTemporary(idsTam);
                        tr.Commit();
                    }
                }
            }
        }

        private void BatDauTao()
        {
            value = 0;
            // The maximum is the count of all entries, selected or not, so the percentage is
            // relative to that total.
            Pgs.Maximum = _viewModel.AllCuaTrienKhai.Count;
            _viewModel.CheckClose = true;
            BatDauMoTrienKhai();
        }

        internal void BatDauMoTrienKhai()
        {
            View viewTemp = ViewUtils.GetViewByName(_viewModel.Doc, _viewModel.SelectedViewsPlan);
            _viewModel.UiDoc.ActiveView = viewTemp;
            // Clears the failure list so each run reports only its own errors.
            _viewModel.AllDoorError = new List<ElementId>();
            BoundingBoxXYZ boundingBox = viewTemp.CropBox;
            // The start point is the crop box's minimum corner moved 1500 mm down in Y, converted
            // to feet.
            XYZ pointStartWall = new XYZ(boundingBox.Min.X, boundingBox.Min.Y + AUnitUtils.MmToFeet(-1500), boundingBox.Min.Z);
            // This local shadows the static progress counter and holds the crop box's maximum X
            // for TaoCuaTrienKhai.
            double value = boundingBox.Max.X;
            _viewModel.PointStartWall = pointStartWall;
            // One transaction object and one set of failure options are shared by every
            // TaoCuaTrienKhai call; this method never starts or commits the transaction itself.
            using (Transaction ts = new Transaction(_viewModel.Doc))
            {
                var failureHandlingOptions = ts.GetFailureHandlingOptions();
                failureHandlingOptions.SetFailuresPreprocessor(new DeleteWarningSuperTB());
                I = 0;
                foreach (var itemCuaTrienKhai in _viewModel.AllCuaTrienKhai)
                {
                    try
                    {
                        _viewModel.TaoCuaTrienKhai(ts, failureHandlingOptions, itemCuaTrienKhai, viewTemp,
                            _viewModel.PointStartWall, pointStartWall, value);
                    }
                    catch
                    {
                        // A failed entry is recorded and skipped, so it does not advance the
                        // progress bar.
                        _viewModel.AllDoorError.Add(itemCuaTrienKhai.Id);
                        I++;
                        continue;
                    }
                    RunBackGround(itemCuaTrienKhai.Name);
                }
            }

            //Hiện thi cửa
            _viewModel.UiDoc.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// Advances the counter and percentage. For example, with Maximum 20 and 5 successes,
        /// Percent is 25.
        /// </summary>
        private void RunBackGround(string text)
        {
            _viewModel.Notification = text;
            value++;
            _viewModel.Percent = value / Pgs.Maximum * 100;
            // Invoking at Background priority lets queued higher-priority UI work, such as
            // rendering, run before the bar value is set.
            Pgs.Dispatcher.Invoke(() => Pgs.Value = value, DispatcherPriority.Background);
        }
    }
}
