/*
 * Holds the grid-and-level dimension dialog, an external event handler, a grid comparer, a
 * settings holder and two dimension commands. The dialog drives DimGridLevelViewModel: automatic
 * mode runs on the active plan view, manual mode calls BeforeRunDimension and reopens a dialog on
 * the same view model, and every close calls AfterRunDimension. DimDirectionCmd calls
 * RotateDimension on preselected or rectangle-picked dimensions. RemoveZeroDimCmd deletes
 * near-zero single-segment dimensions and rebuilds others from the reference array TryRemoveZeroes
 * returns, carrying segment text overrides over, all inside one transaction group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Input;
using Autodesk.Revit.UI.Events;
using System.Windows.Media;
using View = Autodesk.Revit.DB.View;


namespace Ads
{
    public partial class DimGridLevelWindow: Window
    {
        /// <summary>
        /// Built with a null argument; here it only supplies the window icon.
        /// </summary>
        private readonly AConstraint _gdConstraint = new AConstraint(null);
        private DimGridLevelViewModel _viewModel;

        public DimGridLevelWindow( DimGridLevelViewModel viewModel )
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes( this, SettingBusiness.Color );
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = _gdConstraint.IconWindow;
            Title = AToolLanguage.GetString("Tạo ghi chú trục - tầng");
        }

        private void BatDauTao( object sender, RoutedEventArgs e )
        {
            if (_viewModel.IsAuto)
            {
                View activeView = _viewModel.Doc.ActiveView;
                bool isValidViewType = activeView is ViewPlan;

                // Automatic mode needs a plan view; for any other view it shows a warning and
                // returns with the dialog still open.
                if (!isValidViewType)
                {
                    MessageBox.Show("Vui lòng tạo ghi chú trục - tầng trên mặt bằng", AToolLanguage.GetString("CẢNH BÁO"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                
                // Close raises Closing synchronously, so AfterRunDimension runs before
                // RunDimension starts.
                Close();
                _viewModel.RunDimension(activeView);
            }
            else
            {
                // Manual mode closes this dialog, which runs AfterRunDimension, then calls
                // BeforeRunDimension and shows a new modal dialog bound to the same view model, so
                // its settings carry over.
                Close();
                _viewModel.BeforeRunDimension();
                DimGridLevelWindow window  = new DimGridLevelWindow(_viewModel);
                window.ShowDialog();
            }
            
        }

        /// <summary>
        /// Runs on every way the window closes, including Escape and the closes made by the start
        /// handler.
        /// </summary>
        private void DimGridLevelWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _viewModel.AfterRunDimension();
        }

        private void DimGridLevelWindow_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Escape == e.Key)
            {
                Close();
            }
        }
    }



    /// <summary>
    /// Any exception raised inside Execute's try block is shown in an error message box instead of
    /// passing to Revit.
    /// </summary>
    public class DimGridsLevelsHandler: IExternalEventHandler
    {
        public DimGridLevelViewModel ViewModel;
        public void Execute( UIApplication app)
        {
            try
            {
            }
            catch (Exception e)
            {
                MessageBox.Show("ERROR" + e,"Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Identifier string required by IExternalEventHandler.
        /// </summary>
        public string GetName() => "Dim Direction Grids Levels Handler";
    }
    /// <summary>
    /// Two grids count as equal when their lines run parallel or opposite and their lengths differ
    /// by less than 2000 mm; their positions are not compared.
    /// </summary>
    public class GridDirectionComparer: IEqualityComparer<Grid>
    {
        public bool Equals(Grid x, Grid y)
        {
            var line1 = x?.Curve as Line;
            var line2 = y?.Curve as Line;
            // Line.Direction is a unit vector, so the dot product is 1 for the same direction and
            // -1 for the opposite one, each checked within 1e-9.
            var dotProduct = line1.Direction.DotProduct(line2.Direction);
            if (Math.Abs(dotProduct - 1) < 1e-9 || Math.Abs(dotProduct - -1) < 1e-9)
            {
                // Example: parallel grids 10 m and 11.5 m long differ by 1500 mm and match; grids
                // 10 m and 13 m long differ by 3000 mm and do not.
                if (Math.Abs(line1.Length - line2.Length) < AUnitUtils.MmToFeet(2000))
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        public int GetHashCode(Grid obj)
        {
            // A constant hash puts every grid in the same bucket, so hash-based collections and
            // LINQ set operations decide every match through Equals.
            return 0;
        }
    }

    /// <summary>
    /// Property bag with an empty constructor and one that sets every property.
    /// </summary>
    public class SettingDimTrucTiep
    {
        public bool Auto { get; set; }
        public bool Manual { get; set; }
        public string SelectedDimType { get; set; }
        public double Offset { get; set; }
        public bool IsAuto { get; set; }
        public bool IsManual { get; set; }
        public bool IsAutoDistance { get; set; }

        public SettingDimTrucTiep( )
        {
        }

        /// <summary>
        /// The argument order differs from the property order (isAuto, offset, isManual,
        /// selectedDimType, auto, manual, isAutoDistance), and positional calls must follow it.
        /// </summary>
        public SettingDimTrucTiep( bool isAuto, double offset, bool isManual, string selectedDimType, bool auto, bool manual, bool isAutoDistance )
        {
            IsAuto = isAuto;
            Offset = offset;
            IsManual = isManual;
            IsAutoDistance = isAutoDistance;
            Auto = auto;
            Manual = manual;
            SelectedDimType = selectedDimType;
        }
    }

    [Transaction( TransactionMode.Manual )]
    public class DimDirectionCmd : IExternalCommand
    {
        public Result Execute( ExternalCommandData commandData, ref string message, ElementSet elements )
        {
            using (new AssemblyLoader())
            {
                if(!LicenseUtils.IsPluginFree(GetType().Name)){
                return Result.Cancelled;
                }
                var uiapp = commandData.Application;
                var uidoc = uiapp.ActiveUIDocument;
                var doc = uidoc.Document;
                var tran = new Transaction( doc );
                var selIds = uidoc.Selection.GetElementIds().ToList();
                // A preselection is handled at once in one transaction, and failures on single
                // elements are ignored.
                if (selIds.Any())
                {
                    tran.Start("Rotate Dim Direction");
                    foreach (ElementId elementId in selIds)
                    {
                        try
                        {
                            var dim = doc.GetElement( elementId );
                            if (dim is Dimension)
                            {
                                var dimension = dim as Dimension;
                                dimension.RotateDimension();
                            }
                        }
                        catch
                        {
                        }
                    }

                    tran.Commit();
                }
                else
                {
                    while (true)
                    {
                        try
                        {
                            // Started before each pick, so each batch becomes its own undo step,
                            // unlike the text command, which keeps one transaction for the whole
                            // session.
                            tran.Start("Rotate Dim Direction");
                            var dimensions = uidoc.Selection.PickElementsByRectangle( new DimensionsSelectionFilter(), "Chọn dim cần xoay" ).ToList();
                            if (dimensions.Any())
                            {
                                foreach (Element element in dimensions)
                                {
                                    try
                                    {
                                        var dimension = element as Dimension;
                                        dimension.RotateDimension();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            tran.Commit();
                        }
                        catch
                        {
                            // Picking throws when cancelled; the transaction opened for that last
                            // pick is still running and holds no changes, so it is committed
                            // before the loop ends.
                            if (tran.HasStarted())
                            {
                                tran.Commit();
                            }
                            break;
                        }
                    }
                }
                LicenseUtils.StartAutoUpdateLicenseAfterInactivity(GetType().Name);
            }
            return Result.Succeeded;
        }
    }
    [Transaction( TransactionMode.Manual )]
    public class RemoveZeroDimCmd : IExternalCommand
    {
        /// <summary>
        /// Picks dimensions once by rectangle and handles them inside a TransactionGroup that is
        /// assimilated, so all deletions and rebuilds undo as one step.
        /// </summary>
        public Result Execute( ExternalCommandData commandData, ref string message, ElementSet elements )
        {
            var uiapp = commandData.Application;
            var uidoc = uiapp.ActiveUIDocument;
            var app = uiapp.Application;
            var doc = uidoc.Document;

            using (new AssemblyLoader())
            {
                if(!LicenseUtils.IsPluginFree(GetType().Name)){
                return Result.Cancelled;
                }
                try
                {
                    var dims = uidoc.Selection.PickElementsByRectangle( new DimensionsSelectionFilter(), "Chọn dim cần xóa 0" ).OfType<Dimension>().ToList();
                    // An empty pick returns early; this path and the catch path both skip
                    // StartAutoUpdateLicenseAfterInactivity.
                    if (!dims.Any() ) return Result.Succeeded;
                    var doc1 = uidoc.Document;
                    using (var transgroup = new TransactionGroup( doc1, "Zero Remover" ))
                    {
                        transgroup.Start();
                        foreach (var dimension in dims)
                        {
                            // No segments means a single-segment dimension, whose value sits on
                            // the Dimension itself; it is deleted when a value exists and is below
                            // 0.001 ft (about 0.3 mm).
                            if (dimension.Segments.Size == 0)
                            {
                                if (dimension.Value.HasValue && Math.Abs( dimension.Value.Value ) < 0.001)
                                {
                                    using (var t = new Transaction( doc1, "Delete zero" ))
                                    {
                                        t.Start();
                                        doc1.Delete( dimension.Id );
                                        t.Commit();
                                    }
                                }
                            }
                            else
                            {
                                ReferenceArray newRef;
                                // When TryRemoveZeroes returns false, the dimension is left as it
                                // is.
                                if (dimension.TryRemoveZeroes( out newRef ))
                                {
                                    using (var t = new Transaction( doc1, "Re dimension" ))
                                    {
                                        t.Start();
                                        var line = (Line)dimension.Curve;
                                        // Segment text overrides are copied into DimData before
                                        // the old dimension is deleted, so they outlast it.
                                        List<DimData> dimensionsDatas = new List<DimData>();
                                        dimensionsDatas.AddRange( dimension.Segments.Cast<DimensionSegment>().Select( segment => new DimData( segment ) ) );

                                        // The new dimension reuses the old line and dimension type
                                        // but is placed in the active graphical view, not the old
                                        // dimension's owner view.
                                        var dim1 = doc1.Create.NewDimension( uidoc.ActiveGraphicalView, line, newRef, dimension.DimensionType );
                                        SetupSegmentAppearance( dim1, dimensionsDatas );
                                        doc1.Delete( dimension.Id );
                                        t.Commit();
                                    }
                                }
                            }
                        }

                        transgroup.Assimilate();
                    }
                }
                catch (Exception)
                {
                    return Result.Succeeded;
                }
                LicenseUtils.StartAutoUpdateLicenseAfterInactivity(GetType().Name);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Copies text overrides onto each new segment from the captured entry whose value matches
        /// (within 0.0001, or both null) and whose origin lies within 0.0001 ft. Entries for
        /// removed segments find no partner and are dropped, unmatched new segments keep their
        /// defaults, and a new dimension with no segments receives nothing. Example: old segments
        /// of 0, 1200 and 800 mm rebuilt as 1200 and 800 at the same origins get back their old
        /// prefixes and text positions.
        /// </summary>
        internal void SetupSegmentAppearance( Dimension dimension, IReadOnlyCollection<DimData> dimsData )
        {
            var segments = dimension.Segments;
            foreach (DimensionSegment dimensionSegment in segments)
            {
                var dimData = dimsData.FirstOrDefault( d => d.IsMatchValue( dimensionSegment.Value ) && Math.Abs( d.Origin.DistanceTo( dimensionSegment.Origin ) ) < 0.0001 );
                if (dimData != null)
                {
                    dimensionSegment.Prefix = dimData.Prefix;
                    dimensionSegment.Suffix = dimData.Suffix;
                    dimensionSegment.Above = dimData.Above;
                    dimensionSegment.Below = dimData.Below;
                    dimensionSegment.TextPosition = dimData.TextPosition;
                }
            }
        }

        /// <summary>
        /// Values are read once at construction, so they stay available after the source element is
        /// deleted.
        /// </summary>
        public class DimData
        {
            public DimData( Dimension dimension )
            {
                Value = dimension.Value;
                Origin = dimension.Origin;
                TextPosition = dimension.TextPosition;
                Prefix = dimension.Prefix;
                Suffix = dimension.Suffix;
                Above = dimension.Above;
                Below = dimension.Below;
            }
            
            public DimData( DimensionSegment dimension )
            {
                Value = dimension.Value;
                Origin = dimension.Origin;
                TextPosition = dimension.TextPosition;
                Prefix = dimension.Prefix;
                Suffix = dimension.Suffix;
                Above = dimension.Above;
                Below = dimension.Below;
            }

            public double? Value { get; }
            public XYZ Origin { get; }
            public XYZ TextPosition { get; }
            public string Prefix { get; }
            public string Suffix { get; }
            public string Above { get; }
            public string Below { get; }

            /// <summary>
            /// Two values match when both are present and within 0.0001 of each other, or when both
            /// are null; one null and one present never match.
            /// </summary>
            public bool IsMatchValue( double? value )
            {
                bool tmp;
                if (Value.HasValue && value.HasValue)
                {
                    tmp = Math.Abs(Value.Value - value.Value) < 0.0001;
                }
                else
                {
                    tmp = !Value.HasValue && !value.HasValue;
                }
                return tmp;
            }
        }
    }
}
