/*
 * Lets the user pick elements, then creates one floor of the chosen type under each one, shaped
 * from the element's bottom face and shrunk or grown by the view model's FloorOffset. The
 * constructor runs Process at once, so the pick prompt comes before the window is shown, and the
 * window is first shown from inside the loop to display progress. All floors are made in one
 * Transaction inside the TransactionGroup _transG, which btnCancel_Click can roll back. Ids of
 * created floors collect in elementSuccess and are reported and selected only if the group is
 * still started at the end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ads
{
    public partial class BeTongLotMongProcess : Window
    {
        private Document doc;
        private UIDocument uiDoc;
        private BeTongLotMongViewModel _viewModel;
        /// <summary>
        /// Assigned in Process before the window is first shown, which is what lets btnCancel_Click
        /// use it.
        /// </summary>
        private TransactionGroup _transG;
        private AConstraint _aConstraint = new AConstraint(null);
        /// <summary>
        /// Ids of floors created in this run; only a Floor.Create whose parameter sets also succeed
        /// adds to it.
        /// </summary>
        private List<ElementId> elementSuccess = new List<ElementId>();

        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        public BeTongLotMongProcess(BeTongLotMongViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            DataContext = viewModel;
            Icon = _aConstraint.IconWindow;
            _viewModel = viewModel;
            doc = _viewModel.Doc;
            uiDoc = _viewModel.UiDoc;
            Process();
        }

        /// <summary>
        /// Rolls back the whole group if it is still running, discarding every floor created so
        /// far.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
            if (_transG.HasStarted()) _transG.RollBack();
        }

        private void Process()
        {
            List<Element> lstElement;
            try
            {
                // PickObjects throws when the user cancels the pick, so the catch ends the command
                // quietly: nothing is created and no window is shown.
                lstElement = uiDoc.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, new SlabFoundationFilter(), "djmv").Select(r => doc.GetElement(r)).ToList();
            }
            catch { return; }
            // An empty pick also ends before any transaction starts.
            if (!lstElement.Any()) return;

            // One progress step per picked element.
            pbProcess.Minimum = 0;
            pbProcess.Maximum = lstElement.Count;

            _transG = new TransactionGroup(doc);
            _transG.Start("msym");
            // Running count of processed elements, advanced for each element whether or not a
            // floor results.
            double value = 0;
            using (Transaction ts = new Transaction(doc))
            {
                // Every floor goes through this one transaction, so the failures preprocessor
                // attached below handles failures raised by the whole batch.
                ts.Start("fsjv");
                var failOpt = ts.GetFailureHandlingOptions();
                failOpt.SetFailuresPreprocessor(new DeleteWarningSuperTB());
                ts.SetFailureHandlingOptions(failOpt);

                foreach (var element in lstElement)
                {
                    // Once the group has been rolled back, the loop stops at the next element.
                    if (_transG.HasStarted())
                    {
                        value++;
                        // Example: the 3rd of 4 elements gives 3 / 4 * 100 = 75.
                        _viewModel.Percent = value / pbProcess.Maximum * 100;
                        // Invoking at Background priority on the bar's dispatcher lets WPF process
                        // pending layout and render work while this loop holds the UI thread.
                        pbProcess.Dispatcher.Invoke(() => pbProcess.Value = value, System.Windows.Threading.DispatcherPriority.Background);
                        // Show makes the window visible on the first pass. If it fails, for
                        // example after the window has been closed, the group is rolled back and
                        // the loop ends.
                        try
                        {
                            Show();
                        }
                        catch (Exception)
                        {
                            if (_transG.HasStarted())
                            {
                                _transG.RollBack();
                            }
                            break;
                        }
                        _viewModel.Notification = "ofsb" + value + "/" + pbProcess.Maximum;

                        PlanarFace planarFace = null;
                        bool isPlanarFace = false;
                        try
                        {
                            // Any exception here leaves isPlanarFace false, so the solid-based
                            // lookup below is used instead. If the reference resolves to a face
                            // that is not planar, the cast gives null with isPlanarFace true, and
                            // the element is skipped.
                            var refBottomFace = HostObjectUtils.GetBottomFaces(element as HostObject).FirstOrDefault();
                            planarFace = element.GetGeometryObjectFromReference(refBottomFace) as PlanarFace;
                            isPlanarFace = true;
                        }
                        catch { }
                        if (!isPlanarFace)
                        {
                            Solid solid = ASolidUtils.GetSolid(element, false);
                            planarFace = ASolidUtils.GetBottomFace(solid);
                        }

                        if (planarFace != null)
                        {
                            // Height of the face origin in internal units, later turned into the
                            // floor's offset above its level.
                            double z = planarFace.Origin.Z;
                            var curveLoop = ((Face)planarFace).GetEdgesAsCurveLoops();
                            List<CurveLoop> newCurveLoops = new List<CurveLoop>();
                            foreach (var _curveLoop in curveLoop)
                            {
                                // Each boundary loop, outer and inner, is offset in the plane
                                // normal to +Z by the negated FloorOffset. That value is read as
                                // millimetres and converted to feet.
                                var newCurveLoopHandRail = CurveLoop.CreateViaOffset(_curveLoop, -AUnitUtils.MmToFeet(_viewModel.FloorOffset), new XYZ(0, 0, 1));
                                newCurveLoops.Add(newCurveLoopHandRail);
                            }

                            Level level;
                            // Elements of the category named Modul take their level from the wall
                            // base constraint parameter. All others use LevelId.
                            if (element.Category.Name.Equals("Modul"))
                            {
                                var lv = element.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
                                level = doc.GetElement(lv) as Level;
                            }
                            else
                            {
                                level = doc.GetElement(element.LevelId) as Level;
                            }
                            // An element whose level can't be resolved gets no floor.
                            if (level == null) continue;

                            double levelBase = level.Elevation;

                            // Example: a bottom face at 10.5 ft over a level at 12 ft gives -1.5,
                            // placing the floor 1.5 ft below that level.
                            double offset = z - levelBase;
                            try
                            {
                                // A failure in creation or in either parameter set is swallowed,
                                // and the element is not counted. A floor created before a failing
                                // Set stays in the model but is not added to elementSuccess.
                                var floor = Floor.Create(_viewModel.Doc, newCurveLoops, _viewModel.SelectedBeTongLot.Id, level.Id);
                                floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(offset);
                                floor.get_Parameter(BuiltInParameter.STRUCTURAL_FLOOR_CORE_ELEVATION).Set(1);
                                elementSuccess.Add(floor.Id);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                ts.Commit();
            }

            // If the group was rolled back, the run was cancelled or interrupted, so nothing is
            // reported or selected.
            if (_transG.HasStarted())
            {
                _transG.Commit();
                Close();
                // The message shows how many floors were created, and those floors become the
                // current selection.
                elementSuccess = elementSuccess.Where(id => id != null).ToList();
                MessageBox.Show("cmhmafb" + elementSuccess.Count + " fdh", AToolLanguage.GetString("wGXlFRRRje9"), MessageBoxButton.OK, MessageBoxImage.Information);
                _viewModel.UiDoc.Selection.SetElementIds(elementSuccess);
            }
        }
    }
}
