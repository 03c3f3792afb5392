/*
 * Revit command that moves dimension text and turns its leader on or off, using settings from an
 * options bar that stays on the ribbon while it runs. Execute builds the view model and the bar.
 * It then either handles the dimensions already selected in one transaction, or keeps asking for
 * rectangle picks inside one open transaction until picking throws, and commits at that point.
 * Each dimension goes through SetTextPosition, which reads the view model when it is called, so
 * edits made in the bar between picks apply to later picks. A failure on one dimension is
 * swallowed, so the rest still run.
 */
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;


namespace Ads
{
    [Transaction( TransactionMode.Manual )]
    public class AutoDimTextCmd : IExternalCommand
    {
        /// <summary>
        /// Shared with the options view, and it must be assigned before SetTextPosition runs
        /// because that method reads it directly.
        /// </summary>
        public OptionsAutoDimTextViewModel _viewModel;
        public Result Execute( ExternalCommandData commandData, ref string message, ElementSet elements )
        {
            using (new AssemblyLoader())
            {
                // When IsPluginFree returns false, the command ends as Cancelled before it reads
                // or changes the document.
                if (!LicenseUtils.IsPluginFree(GetType().Name))
                {
                    return Result.Cancelled;
                }
                var uiapp = commandData.Application;
                var uidoc = uiapp.ActiveUIDocument;
                var doc = uidoc.Document;
                try
                {
                    var tran = new Transaction( doc );
                    _viewModel = new OptionsAutoDimTextViewModel();
                    var optionView = new OptionsAutoDimTextView( _viewModel );
                    RibbonController.ShowOptionsBar( optionView );
                    var selIds = uidoc.Selection.GetElementIds().ToList();
                    // With a preselection, processing starts at once, so the view model still
                    // holds its new defaults: offset "0", text below and no leader.
                    if (selIds.Any())
                    {
                        tran.Start( "Thiếp lập giá trị" );
                        foreach (ElementId elementId in selIds)
                        {
                            try
                            {
                                var dim = doc.GetElement( elementId );
                                if (dim is Dimension)
                                {
                                    var dimension = dim as Dimension;
                                    SetTextPosition( doc, dimension );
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
                        tran.Start( "Thiếp lập giá trị" );
                        // Each pass asks for a new rectangle; cancelling the pick, for example
                        // with Escape, throws, and the catch below treats that as the signal to
                        // exit.
                        while (true)
                        {
                            try
                            {
                                var dimensions = uidoc.Selection.PickElementsByRectangle( new DimensionsSelectionFilter(), "" ).ToList();
                                if (dimensions.Any())
                                {
                                    foreach (Element element in dimensions)
                                    {
                                        try
                                        {
                                            var dimension = element as Dimension;
                                            SetTextPosition( doc, dimension );
                                            // Regenerating after each change brings the model up
                                            // to date inside the still-open transaction before the
                                            // next dimension is handled.
                                            doc.Regenerate();
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // Committing only here turns the whole picking session, every
                                // batch together, into one undo step.
                                if (tran.HasStarted())
                                {
                                    tran.Commit();
                                }

                                break;
                            }
                        }
                    }

                    RibbonController.HideOptionsBar();
                }
                catch
                {
                }

                LicenseUtils.StartAutoUpdateLicenseAfterInactivity(GetType().Name);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Applies the offset and leader setting to dimensions whose reference count is not two,
        /// and to two-reference dimensions of 180 mm or less; all others are left unchanged.
        /// </summary>
        internal void SetTextPosition( Document doc, Dimension dimension )
        {
            if (dimension != null)
            {
                var dimensionType = doc.GetElement( dimension.GetTypeId() ) as DimensionType;
                if (dimensionType != null)
                {
                    var witdh = dimensionType.get_Parameter( BuiltInParameter.DIM_TEXT_BACKGROUND ).AsDouble();
                    // The offset text is read fresh on each call, so it reflects the latest edit
                    // in the options bar.
                    var offsetDim = _viewModel.OffsetValue.MmStringToFeet();
                    if (dimension.References.Size != 2)
                    {
                        OffsetService.SetOffset( dimension, offsetDim, witdh, _viewModel.SelectedLineRelativePositions.Position );
                        if (_viewModel.IsLeader)
                        {
                            dimension.get_Parameter( BuiltInParameter.DIM_LEADER ).Set( 1 );
                        }
                        else
                        {
                            dimension.get_Parameter( BuiltInParameter.DIM_LEADER ).Set( 0 );
                        }
                    }
                    else
                    {
                        // Value is nullable, and a null value makes this comparison false, so such
                        // dimensions are skipped. Example: 180 mm is about 0.5906 ft, so a 150 mm
                        // dimension (about 0.492 ft) is adjusted but a 250 mm one is not.
                        if (dimension.Value <= AUnitUtils.MmToFeet( 180 ))
                        {
                            OffsetService.SetOffset( dimension, offsetDim, witdh, _viewModel.SelectedLineRelativePositions.Position );
                            if (_viewModel.IsLeader)
                            {
                                dimension.get_Parameter( BuiltInParameter.DIM_LEADER ).Set( 1 );
                            }
                            else
                            {
                                dimension.get_Parameter( BuiltInParameter.DIM_LEADER ).Set( 0 );
                            }
                        }
                    }
                }
            }
        }
    }
}
