/*
 * Builds structural framing beams along walls picked in the active Revit model or in a linked
 * model, for a WPF view bound to this view model. The constructor loads the framing types and the
 * link list, and the check flags the view sets on those lists decide which types and which link
 * are used. Both picking methods gather the checked types, let the user pick walls, and pass the
 * walls to ProcessingTaoDam. ProcessingTaoDam matches each wall's structural thickness to a type
 * and places one offset beam per wall inside a single transaction. It then reports how many beams
 * succeeded and how many walls failed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = System.Windows.Controls.Grid;
using TextBox = System.Windows.Controls.TextBox;

namespace Ads
{
    public class TaoGiangTuongViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;
        private BeamTypeExtension _selectedBeamType;
        private string _offsetValue;
        private bool _topBase;
        /// <summary>
        /// Only BottomBase is read when beams are placed; TopBase is set by the constructor but no
        /// method in this class reads it.
        /// </summary>
        private bool _bottomBase;

        public string OffsetValue
        {
            get => _offsetValue;
            set
            {
                _offsetValue = value;
                OnPropertyChanged(nameof(OffsetValue));
            }
        }
        public ObservableCollection<BeamTypeExtension> AllBeamType { get; set; }
        public ObservableCollection<RevitLinkExtension> AllRevitLink { get; set; }
        public BeamTypeExtension SelectedBeamType
        {
            get => _selectedBeamType;
            set
            {
                _selectedBeamType = value;
                OnPropertyChanged(nameof(SelectedBeamType));
            }
        }
        public bool TopBase
        {
            get => _topBase;
            set
            {
                _topBase = value;
                OnPropertyChanged(nameof(TopBase));
            }
        }
        public bool BottomBase
        {
            get => _bottomBase;
            set
            {
                _bottomBase = value;
                OnPropertyChanged(nameof(BottomBase));
            }
        }
        /// <summary>
        /// The lists are filled before the defaults are set, so the view starts with both
        /// collections loaded, top-of-wall placement and no extra offset.
        /// </summary>
        public TaoGiangTuongViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = UiDoc.Document;
            GetDataBeamType();
            GetDataLink();
            TopBase = true;
            BottomBase = false;
            OffsetValue = "0";
        }

        /// <summary>
        /// Lists every link instance in the host document under its instance name and checks the
        /// first one, so GetLinkDocument has a default. With no links, First throws and the catch
        /// returns without raising the change notification, leaving AllRevitLink empty.
        /// </summary>
        internal void GetDataLink()
        {
            try
            {
                AllRevitLink = new ObservableCollection<RevitLinkExtension>();
                List<RevitLinkInstance> allLinksInstance = new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_RvtLinks).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>().ToList();
                foreach (RevitLinkInstance linkInstance in allLinksInstance)
                {
                    string linkName = linkInstance.get_Parameter(BuiltInParameter.RVT_LINK_INSTANCE_NAME).AsValueString();
                    AllRevitLink.Add(new RevitLinkExtension(linkName, linkInstance, false));
                }
                AllRevitLink.First().IsSelected = true;
                OnPropertyChanged(nameof(AllRevitLink));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Loads the structural framing family types sorted by name, all unchecked, and makes the
        /// first one SelectedBeamType; with none, First throws and the list stays empty. Beam
        /// creation reads the IsSelected flags, not SelectedBeamType.
        /// </summary>
        internal void GetDataBeamType()
        {
            try
            {
                AllBeamType = new ObservableCollection<BeamTypeExtension>();
                List<FamilySymbol> allBeam = SimpleUtils.GetElements(Doc, typeof(FamilySymbol), true, false).Cast<FamilySymbol>().Where(f => f.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming).OrderBy(t => t.Name).ToList();
                foreach (FamilySymbol beam in allBeam)
                {
                    AllBeamType.Add(new BeamTypeExtension(beam.Name, beam, false));
                }
                SelectedBeamType = AllBeamType.First();
                OnPropertyChanged(nameof(AllBeamType));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the document of the first checked link, or null when no link is checked.
        /// </summary>
        internal Document GetLinkDocument()
        {
            return AllRevitLink.FirstOrDefault(e => e.IsSelected)?.RevitLinkInstance.GetLinkDocument();
        }
        internal void TaoGiangChoTuong()
        {
            try
            {
                // Only the types checked in the view are candidates, and the first checked type
                // whose width matches a wall is used for that wall.
                List<FamilySymbol> allFamilySymbols = new List<FamilySymbol>();
                foreach (BeamTypeExtension typeExtension in AllBeamType)
                {
                    if (typeExtension.IsSelected)
                    {
                        allFamilySymbols.Add(typeExtension.FamilySymbol);
                    }
                }
                if (allFamilySymbols.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(@"Hãy chọn loại dầm cần sử dụng", AToolLanguage.GetString("Msg2"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Revit throws from PickObjects when the user cancels, and the outer catch
                    // then ends the method before any transaction starts.
                    IList<Reference> rfWall = UiDoc.Selection.PickObjects(ObjectType.Element, new WallSelectionLTFilter(), @"Hãy chọn các tường để tạo dầm");
                    List<Element> allElements = rfWall.Select(r => Doc.GetElement(r)).ToList();
                    // Null link document and transform tell ProcessingTaoDam that the walls belong
                    // to the host model.
                    ProcessingTaoDam(null, null, allElements, allFamilySymbols);
                }
            }
            catch (Exception)
            {
            }
        }
        internal void TaoGiangChoTuongLink()
        {
            try
            {
                Document linkDoc = GetLinkDocument();
                // The link's total transform maps link coordinates into the host; ProcessingTaoDam
                // later applies its rotation, horizontal shift and vertical shift in separate
                // steps.
                Transform transform = AllRevitLink.FirstOrDefault(e => e.IsSelected)?.RevitLinkInstance.GetTotalTransform();
                List<FamilySymbol> allFamilySymbols = new List<FamilySymbol>();
                foreach (BeamTypeExtension typeExtension in AllBeamType)
                {
                    if (typeExtension.IsSelected)
                    {
                        allFamilySymbols.Add(typeExtension.FamilySymbol);
                    }
                }
                if (allFamilySymbols.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(@"Hãy chọn loại dầm cần sử dụng", AToolLanguage.GetString("Msg2"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Picks elements inside the link; each reference's LinkedElementId is resolved
                    // in the link document, and duplicates as EqualityComparerLintelLink defines
                    // them are dropped, so such a wall gets one beam.
                    IList<Reference> rfWall = UiDoc.Selection.PickObjects(ObjectType.LinkedElement, new RvtLinkSelectionWallFilter(Doc), @"Hãy chọn các tường để tạo dầm");
                    List<Element> allElements = rfWall.Select(r => linkDoc.GetElement(r.LinkedElementId)).ToList();
                    allElements = allElements.Distinct(new EqualityComparerLintelLink()).ToList();
                    ProcessingTaoDam(linkDoc, transform, allElements, allFamilySymbols);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Each wall is handled in its own try block, so a wall that throws adds to countFaile and
        /// the loop goes on. Every beam created is committed together after the loop. A null
        /// linkdoc together with a null transform selects host placement; otherwise the walls are
        /// read from the link.
        /// </summary>
        internal void ProcessingTaoDam(Document linkdoc, Transform transform, List<Element> allElements, List<FamilySymbol> allFamilySymbols)
        {
            int countSuccess = 0;
            int countFaile = 0;
            using (Transaction trans = new Transaction(Doc))
            {
                trans.Start("Tạo giằng");
                // The DeleteWarningSuperTB preprocessor is attached to this transaction, so Revit
                // passes it the failures raised while the beams are created and committed.
                var options = trans.GetFailureHandlingOptions();
                var preProcessor = new DeleteWarningSuperTB();
                options.SetFailuresPreprocessor(preProcessor);
                trans.SetFailureHandlingOptions(options);

                foreach (Element element in allElements)
                {
                    try
                    {
                        FamilySymbol oldFamilySymbol = null;
                        // Walls whose structural material value reads Precast get no beam and are
                        // counted as failures.
                        if (element.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_TYPE).AsValueString() == @"Precast")
                        {
                            countFaile++;
                            continue;
                        }
                        LocationCurve locationCurve = element.Location as LocationCurve;
                        Curve curve = locationCurve.Curve;
                        Line line = curve as Line;
                        Wall wall = element as Wall;

                        // Width of the first layer with the Structure function; a wall type with
                        // no compound structure or no such layer throws here, and the wall counts
                        // as a failure.
                        double WidthWall = wall.WallType.GetCompoundStructure().GetLayers().FirstOrDefault(l => l.Function == MaterialFunctionAssignment.Structure).Width;
                        // Thicknesses are compared as rounded whole-number strings of the
                        // converted values, so for example 199.6 and 200.4 both become "200" and
                        // match.
                        string thickness = Math.Round(AUnitUtils.FeetToMm(WidthWall)).ToString();

                        bool checkfamilySymbol = false;
                        foreach (FamilySymbol familySymbol in allFamilySymbols)
                        {
                            if (Math.Round(AUnitUtils.FeetToMm(familySymbol.LookupParameter("b").AsDouble())).ToString().Equals(thickness))
                            {
                                oldFamilySymbol = familySymbol;
                                checkfamilySymbol = true;
                                break;
                            }
                        }
                        if (!checkfamilySymbol)
                        {
                            countFaile++;
                            continue;
                        }
                        double heightWall = AUnitUtils.FeetToMm(element.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble());
                        double heightBeam = AUnitUtils.FeetToMm(element.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble());
                        // The base level is carried by name and looked up again by that name in
                        // the host or the link document.
                        string levelWall = element.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsValueString();

                        if (linkdoc == null && transform == null)
                        {
                            Level level = new FilteredElementCollector(Doc)
                               .OfClass(typeof(Level))
                               .Cast<Level>()
                               .FirstOrDefault(l => l.Name.Equals(levelWall));

                            // The beam follows the wall's location line on the wall's base level;
                            // for a curved wall the cast gives a null line, creation throws, and
                            // the wall counts as a failure.
                            FamilyInstance newBeam = Doc.Create.NewFamilyInstance(line, oldFamilySymbol, level, StructuralType.Beam);

                            // With BottomBase the wall height is dropped, so the beam goes to the
                            // wall base instead of its top. Example: height 3000, base offset 100
                            // and OffsetValue "50" give 3150 for the top or 150 for the base
                            // before MmToFeet converts the sum.
                            if (BottomBase)
                            {
                                heightWall = 0;
                            }
                            newBeam.get_Parameter(BuiltInParameter.Z_OFFSET_VALUE).Set(AUnitUtils.MmToFeet(heightWall
                            + heightBeam
                            + System.Convert.ToDouble(OffsetValue)));
                            // Both end elevations are zeroed so that the Z offset alone sets the
                            // height, and fixed justification codes are written.
                            newBeam.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION).Set(0);
                            newBeam.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION).Set(0);
                            newBeam.get_Parameter(BuiltInParameter.Z_JUSTIFICATION).Set(0);
                            newBeam.get_Parameter(BuiltInParameter.Y_JUSTIFICATION).Set(1);
                            // The new beam is joined to its wall only in host mode.
                            JoinGeometryUtils.JoinGeometry(Doc, newBeam, element);
                        }
                        else
                        {
                            // The link level is found by the wall's base-level name, then the host
                            // level whose Elevation equals it exactly; if either is missing,
                            // creation throws and the wall counts as a failure.
                            Level levelLink = new FilteredElementCollector(linkdoc)
                                .OfClass(typeof(Level))
                                .Cast<Level>()
                                .FirstOrDefault(l => l.Name.Equals(levelWall));

                            Level newlvl = new FilteredElementCollector(Doc)
                                .OfClass(typeof(Level))
                                .Cast<Level>()
                                .FirstOrDefault(l => l.Elevation.Equals(levelLink.Elevation));

                            // Horizontal part of the link origin, applied by the move after
                            // creation.
                            XYZ vt = transform.Origin - new XYZ(0, 0, transform.Origin.Z);

                            // The wall line is turned by the link transform with its origin set to
                            // zero, so only the rotation applies here. The translation is added
                            // afterwards: its Z through the offset and its X and Y through
                            // MoveElement.
                            FamilyInstance newBeam = Doc.Create.NewFamilyInstance(line.CreateTransformed(new Transform(transform) { Origin = XYZ.Zero }), oldFamilySymbol, newlvl, StructuralType.Beam);

                            if (BottomBase)
                            {
                                heightWall = 0;
                            }
                            // The link origin's Z is already in feet, so it is added after the
                            // millimetre sum is converted.
                            newBeam.get_Parameter(BuiltInParameter.Z_OFFSET_VALUE).Set(AUnitUtils.MmToFeet(heightWall
                            + heightBeam
                            + System.Convert.ToDouble(OffsetValue)) + transform.Origin.Z);
                            newBeam.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION).Set(0);
                            newBeam.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION).Set(0);
                            newBeam.get_Parameter(BuiltInParameter.Z_JUSTIFICATION).Set(0);
                            newBeam.get_Parameter(BuiltInParameter.Y_JUSTIFICATION).Set(1);
                            ElementTransformUtils.MoveElement(Doc, newBeam.Id, vt);
                        }
                        countSuccess++;
                    }
                    catch (Exception)
                    {
                        countFaile++;
                    }
                }
                trans.Commit();
            }
            // Both messages use the same text and counts; only the icon changes when any wall
            // failed.
            if (countFaile == 0)
            {
                System.Windows.Forms.MessageBox.Show(@"Đã tạo thành công " + countSuccess + @" vách và có " + countFaile + @" lỗi", AToolLanguage.GetString("Msg2"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(@"Đã tạo thành công " + countSuccess + @" vách và có " + countFaile + @" lỗi", AToolLanguage.GetString("Msg2"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
