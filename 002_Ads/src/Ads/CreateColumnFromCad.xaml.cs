/*
 * A WPF window that builds Revit elements from the geometry of a chosen CAD link and layer. It
 * makes floors from hatch faces or model curves from lines, shows progress in a bar, and reports
 * success and error counts in a message box. The constructor creates a transaction group on the
 * view model's document but does not start it. The OK handler starts the group, creates all
 * elements inside one inner transaction that has a warning preprocessor attached, and then commits
 * the group. Cancel and closing roll the group back only while it is started. The Hatch and Line
 * check handlers make sure the view model never has both modes set.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;

namespace Ads
{
    /// <summary>
    /// Interaction logic for CreateColumnFromCad.xaml
    /// </summary>
    public partial class ModelFloorWindow : Window
    {
        private readonly AConstraint gd = new AConstraint(null);
        private ModelFloorViewModel _viewModel;
        /// <summary>
        /// Created in the constructor but started only when OK is pressed, so HasStarted tells
        /// every handler whether a run is in progress and can still be rolled back.
        /// </summary>
        private Autodesk.Revit.DB.TransactionGroup transG;

        public ModelFloorWindow(ModelFloorViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            // Bind the ViewModel to the DataContext
            _viewModel = viewModel;
            DataContext = _viewModel;                                          
            Icon = gd.IconWindow;
            Title = SolvoRoLanguage.GetString("model_floors");
            transG = new TransactionGroup(_viewModel.Doc);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Both lists are read whatever mode is chosen, because their counts feed the progress
            // maximum below.
            List<PlanarFace> hatchFaces = CadUtils.GetHatchHaveName(_viewModel.SelectedCadLink, _viewModel.SelectedLayer);
            List<object> lines = CadUtils.GetLineHaveName(_viewModel.SelectedCadLink, _viewModel.SelectedLayer);
            // Sets the progress maximum from the mode. For example, with 5 hatch faces and 3
            // lines, neither flag set gives 8, hatch only gives 5, and line only gives 3.
            if (!_viewModel.IsHatch && !_viewModel.IsLine)
            {

                PbMain.Maximum = hatchFaces.Count + lines.Count;

            }
            else if (_viewModel.IsHatch && !_viewModel.IsLine)
            {
                PbMain.Maximum = hatchFaces.Count;
            }
            else if (!_viewModel.IsHatch && _viewModel.IsLine)
            {
                PbMain.Maximum = lines.Count;
            }

            // Starting the group here is what makes HasStarted true for the loops below and for
            // the cancel and closing handlers.
            transG.Start("Tạo mới sàn");
            List<ElementId> ids = new List<ElementId>();
            double percent = 0;
            int successCount = 0;
            int errorCount = 0;
            Transaction trans = new Transaction(_viewModel.Doc, "Create floor");
            // The preprocessor must be set on the options and handed back to the transaction
            // before Start, so that failures posted while creating elements go through it.
            DeleteWarningSuperTB warningSuppressor = new DeleteWarningSuperTB();
            FailureHandlingOptions options = trans.GetFailureHandlingOptions();
            options.SetFailuresPreprocessor(warningSuppressor);
            trans.SetFailureHandlingOptions(options);
            trans.Start();
            if (_viewModel.IsHatch)
            {
                foreach (var hatchFace in hatchFaces)
                {
                    // Checked for each item, so the loop stops as soon as the group has been
                    // rolled back or finished.
                    if (transG.HasStarted())
                    {
                        percent += 1;
                        // Percent is the share of items done. With a maximum of 4, the first face
                        // gives 1 / 4 * 100 = 25.
                        _viewModel.Percent = percent / PbMain.Maximum * 100;
                        // Runs the bar update through the dispatcher at Background priority.
                        PbMain.Dispatcher?.Invoke(() => PbMain.Value = percent,
                        System.Windows.Threading.DispatcherPriority.Background);
                        try
                        {
                            var curveLoops = hatchFace.GetEdgesAsCurveLoops();
                            // Each face's edge loops become the floor boundary, using the selected
                            // floor type and level. A failure is counted and the loop moves on to
                            // the next face.
                            Floor.Create(_viewModel.Doc, curveLoops, _viewModel.SelectedFloorType.Id, _viewModel.SelectedLevel.Id);
                            successCount += 1;
                        }
                        catch
                        {
                            errorCount += 1;
                        }                       
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (_viewModel.IsLine)
            {
                foreach (var line in lines)
                {
                    if (transG.HasStarted())
                    {
                        try
                        {
                            // An item that is not a Curve becomes null. Any exception from
                            // creating its model curve is counted as an error instead of ending
                            // the run.
                            var cv = line as Curve;
                            _viewModel.Doc.Create.NewModelCurve(cv, SimpleUtils.CreateSketchPlane(_viewModel.Doc));
                            successCount += 1;
                        }
                        catch
                        {
                            errorCount += 1;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Commits every element that was created; the failed items were only counted.
            trans.Commit();

            // The group is committed only while it is still started. Setting DialogResult to true
            // then ends the dialog with success.
            if (transG.HasStarted())
            {
                transG.Commit();
                DialogResult = true;
                System.Windows.Forms.MessageBox.Show("process_done" + successCount.ToString() + "success" + errorCount.ToString(), SolvoRoLanguage.GetString("notification"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                _viewModel.UiDoc.Selection.SetElementIds(ids);
            }
        }

        /// <summary>
        /// Sets the dialog result to false, then rolls back the group only if a run has started,
        /// which discards every element the group holds.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            if (transG.HasStarted())
            {
                transG.RollBack();
                System.Windows.MessageBox
                    .Show("process_cancel", SolvoRoLanguage.GetString("notification"), MessageBoxButton.OK,
                        MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Closing the window while the group is still started rolls it back, so no partly finished
        /// run is kept.
        /// </summary>
        private void ColumnFromCadWindow_OnClosing(object? sender, CancelEventArgs e)
        {
            if (transG.HasStarted())
            {
                DialogResult = false;
                transG.RollBack();
                System.Windows.MessageBox
                    .Show("process_cancel", SolvoRoLanguage.GetString("notification"), MessageBoxButton.OK,
                        MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Checking Line clears IsHatch, so the two modes stay exclusive.
        /// </summary>
        private void Line_OnChecked(object sender, RoutedEventArgs e)
        {
            if (_viewModel.IsHatch)
            {
                _viewModel.IsHatch = false;
            }
        }

        /// <summary>
        /// Checking Hatch clears IsLine, the mirror of the Line handler.
        /// </summary>
        private void Hatch_OnChecked(object sender, RoutedEventArgs e)
        {
            if (_viewModel.IsLine)
            {
                _viewModel.IsLine = false;
            }
        }
    }
}
