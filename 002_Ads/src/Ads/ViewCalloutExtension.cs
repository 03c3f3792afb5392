/*
 * Holds the editable settings for one callout view, from which a plan, a 3D plan, and left, right,
 * top and bottom views with 3D counterparts can be set up. The constructor finds the view in the
 * document by the callout element's name and derives default names from that name by substring
 * replacement. It then fills choice lists of elevation view family types, view templates and
 * sheets, and resets the per-view template, offset and sheet fields. Every setter except
 * ViewCallout's stores its value and then calls OnPropertyChanged with a string decoded from
 * Base64, so each assignment in the constructor also makes that call.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ads
{
    /// <summary>
    /// Derives from ViewModelBase for OnPropertyChanged. The fields are plain backing stores for
    /// the properties below, and no setter validates or compares its value before storing it and
    /// making the call.
    /// </summary>
    public class ViewCalloutExtension : ViewModelBase
    {
        private string _name;
        private string _viewTemplate;
        private bool _checkElevationPoint;
        /// <summary>
        /// Backs AllViewTemplates, the floor plan template names the constructor loads from
        /// ViewUtils.GetAllViewTemplatesWithViewType.
        /// </summary>
        private List<string> _allViewTemplate;
        private bool _isSelected;
        /// <summary>
        /// Backs PointElevation; the constructor never sets it, so it stays null until outside code
        /// assigns a point.
        /// </summary>
        private XYZ _pointElevation;
        private bool _create3dPlanView;
        private string _viewTemplate3dPlan;
        private string _name3dPlan;
        /// <summary>
        /// The 3D plan offsets are kept as strings, not numbers, so any parsing into lengths
        /// happens wherever they are read.
        /// </summary>
        private string _baseOffset3dPlan;
        private string _topOffset3dPlan;
        /// <summary>
        /// Backs AllSheets: each entry reads "number - name", and the constructor puts a blank
        /// entry first.
        /// </summary>
        private List<string> _allSheets;
        /// <summary>
        /// Backs ViewSheetPlanName; the field name and property name differ, so searching for one
        /// will not find the other.
        /// </summary>
        private string _viewSheetName;
        /// <summary>
        /// Backs AllViewTemplates3D, the 3D view template names.
        /// </summary>
        private List<string> _allViewTemplate3D;
        private bool _boolLeftView;
        private bool _boolLeft3DView;
        private string _nameLeftView;
        private string _name3DLeftView;
        /// <summary>
        /// Backs AllViewTemplatesElevation, the elevation template names offered for the four side
        /// views.
        /// </summary>
        private List<string> _allViewTemplateElevation;
        private string _viewTemplateLeftView;
        private string _viewTemplate3DLeftView;
        private string _topAndBaseOffsetLeft;
        private string _viewSheetLeftView;
        private bool _boolBottomView;
        private bool _boolRightView;
        private bool _boolTopView;
        private bool _boolRight3DView;
        private bool _boolTop3DView;
        private bool _boolBottom3DView;
        private string _name3DTopView;
        private string _nameTopView;
        private string _nameRightView;
        private string _name3DRightView;
        private string _nameBottomView;
        private string _name3DBottomView;
        private string _viewTemplateBottomView;
        private string _viewTemplateTopView;
        private string _viewTemplateRightView;
        private string _viewTemplate3DRightView;
        private string _viewTemplate3DTopView;
        private string _viewTemplate3DBottomView;
        private string _viewSheetBottomView;
        private string _topAndBaseOffsetBottom;
        private string _topAndBaseOffsetRight;
        private string _topAndBaseOffsetTop;
        private string _viewSheetRightView;
        private string _viewSheetTopView;
        /// <summary>
        /// Holds elevation ViewFamilyType names in ordinal order, and ViewFamilyType below picks
        /// one of them.
        /// </summary>
        private List<string> _allViewFamilyTypes;
        private string _viewFamilyType;

        /// <summary>
        /// Auto-property with no change call, unlike every other property here. The constructor
        /// sets it first, and the next line reads its Name, so a null lookup result would throw
        /// NullReferenceException there.
        /// </summary>
        public View ViewCallout
        {
            get; set;
        }
        public XYZ PointElevation
        {
            get
            {
                return _pointElevation;
            }
            set
            {
                _pointElevation = value;
                // The string passed on is decoded from this Base64 literal on every set. Nothing
                // links it to the property at compile time, so renaming a property means
                // re-encoding its literal by hand.
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("UG9pbnRFbGV2YXRpb24=")));
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZQ==")));
            }
        }
        /// <summary>
        /// Replacing the whole list makes the change call. Changing the list in place, as the
        /// constructor does for AllSheets, does not.
        /// </summary>
        public List<string> AllViewTemplates
        {
            get { return _allViewTemplate; }
            set
            {
                _allViewTemplate = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("QWxsVmlld1RlbXBsYXRlcw==")));
            }
        }
        public List<string> AllViewTemplates3D
        {
            get { return _allViewTemplate3D; }
            set
            {
                _allViewTemplate3D = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("QWxsVmlld1RlbXBsYXRlczNE")));
            }
        }
        public List<string> AllViewTemplatesElevation
        {
            get { return _allViewTemplateElevation; }
            set
            {
                _allViewTemplateElevation = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("QWxsVmlld1RlbXBsYXRlc0VsZXZhdGlvbg==")));
            }
        }
        public string ViewTemplate
        {
            get { return _viewTemplate; }
            set
            {
                _viewTemplate = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRl")));
            }
        }
        /// <summary>
        /// Not assigned by the constructor, so it starts false.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SXNTZWxlY3RlZA==")));
            }
        }
        /// <summary>
        /// The constructor sets this to false before it branches on it to set the eight side flags.
        /// </summary>
        public bool CheckElevationPoint
        {
            get { return _checkElevationPoint; }
            set
            {
                _checkElevationPoint = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q2hlY2tFbGV2YXRpb25Qb2ludA==")));
            }
        }
        /// <summary>
        /// Holds the list object itself. The constructor inserts into it after assigning it, and
        /// that insert makes no extra change call.
        /// </summary>
        public List<string> AllSheets
        {
            get { return _allSheets; }
            set
            {
                _allSheets = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("QWxsU2hlZXRz")));
            }
        }
        /// <summary>
        /// The constructor sets this to true, so the 3D plan option starts enabled.
        /// </summary>
        public bool Create3dPlanView
        {
            get { return _create3dPlanView; }
            set
            {
                _create3dPlanView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q3JlYXRlM2RQbGFuVmlldw==")));
            }
        }
        /// <summary>
        /// Derived in the constructor from Name. It stays null when Name lacks the search text.
        /// </summary>
        public string Name3dPlan
        {
            get { return _name3dPlan; }
            set
            {
                _name3dPlan = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZTNkUGxhbg==")));
            }
        }
        public string ViewTemplate3dPlan
        {
            get { return _viewTemplate3dPlan; }
            set
            {
                _viewTemplate3dPlan = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlM2RQbGFu")));
            }
        }
        public string ViewTemplateLeftView
        {
            get { return _viewTemplateLeftView; }
            set
            {
                _viewTemplateLeftView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlTGVmdFZpZXc=")));
            }
        }
        public string ViewTemplate3DLeftView
        {
            get { return _viewTemplate3DLeftView; }
            set
            {
                _viewTemplate3DLeftView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlM0RMZWZ0Vmlldw==")));
            }
        }
        public string ViewTemplateRightView
        {
            get { return _viewTemplateRightView; }
            set
            {
                _viewTemplateRightView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlUmlnaHRWaWV3")));
            }
        }
        public string ViewTemplate3DRightView
        {
            get { return _viewTemplate3DRightView; }
            set
            {
                _viewTemplate3DRightView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlM0RSaWdodFZpZXc=")));
            }
        }
        public string ViewTemplateTopView
        {
            get { return _viewTemplateTopView; }
            set
            {
                _viewTemplateTopView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlVG9wVmlldw==")));
            }
        }
        public string ViewTemplate3DTopView
        {
            get { return _viewTemplate3DTopView; }
            set
            {
                _viewTemplate3DTopView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlM0RUb3BWaWV3")));
            }
        }
        public string ViewTemplateBottomView
        {
            get { return _viewTemplateBottomView; }
            set
            {
                _viewTemplateBottomView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlQm90dG9tVmlldw==")));
            }
        }
        public string ViewTemplate3DBottomView
        {
            get { return _viewTemplate3DBottomView; }
            set
            {
                _viewTemplate3DBottomView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1RlbXBsYXRlM0RCb3R0b21WaWV3")));
            }
        }
        /// <summary>
        /// Seeded by the constructor from a decoded Base64 literal, like TopOffset3dPlan.
        /// </summary>
        public string BaseOffset3dPlan
        {
            get { return _baseOffset3dPlan; }
            set
            {
                _baseOffset3dPlan = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("QmFzZU9mZnNldDNkUGxhbg==")));
            }
        }
        public string TopOffset3dPlan
        {
            get { return _topOffset3dPlan; }
            set
            {
                _topOffset3dPlan = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VG9wT2Zmc2V0M2RQbGFu")));
            }
        }
        /// <summary>
        /// One string per side covers both the top and base offset. The constructor resets all four
        /// side strings.
        /// </summary>
        public string TopAndBaseOffsetLeft
        {
            get { return _topAndBaseOffsetLeft; }
            set
            {
                _topAndBaseOffsetLeft = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VG9wQW5kQmFzZU9mZnNldExlZnQ=")));
            }
        }
        public string TopAndBaseOffsetRight
        {
            get { return _topAndBaseOffsetRight; }
            set
            {
                _topAndBaseOffsetRight = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VG9wQW5kQmFzZU9mZnNldFJpZ2h0")));
            }
        }
        public string TopAndBaseOffsetTop
        {
            get { return _topAndBaseOffsetTop; }
            set
            {
                _topAndBaseOffsetTop = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VG9wQW5kQmFzZU9mZnNldFRvcA==")));
            }
        }
        public string TopAndBaseOffsetBottom
        {
            get { return _topAndBaseOffsetBottom; }
            set
            {
                _topAndBaseOffsetBottom = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VG9wQW5kQmFzZU9mZnNldEJvdHRvbQ==")));
            }
        }
        /// <summary>
        /// The side sheet fields each hold one chosen AllSheets entry, and the constructor resets
        /// all four.
        /// </summary>
        public string ViewSheetLeftView
        {
            get { return _viewSheetLeftView; }
            set
            {
                _viewSheetLeftView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1NoZWV0TGVmdFZpZXc=")));
            }
        }
        public string ViewSheetRightView
        {
            get { return _viewSheetRightView; }
            set
            {
                _viewSheetRightView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1NoZWV0UmlnaHRWaWV3")));
            }
        }
        public string ViewSheetTopView
        {
            get { return _viewSheetTopView; }
            set
            {
                _viewSheetTopView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1NoZWV0VG9wVmlldw==")));
            }
        }
        public string ViewSheetBottomView
        {
            get { return _viewSheetBottomView; }
            set
            {
                _viewSheetBottomView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1NoZWV0Qm90dG9tVmlldw==")));
            }
        }
        /// <summary>
        /// Reads and writes _viewSheetName. Its value is meant to be one of the AllSheets entries.
        /// </summary>
        public string ViewSheetPlanName
        {
            get { return _viewSheetName; }
            set
            {
                _viewSheetName = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld1NoZWV0UGxhblZpZXc=")));
            }
        }
        /// <summary>
        /// One flag per side and per 3D counterpart. The constructor sets these from
        /// CheckElevationPoint.
        /// </summary>
        public bool BoolLeftView
        {
            get { return _boolLeftView; }
            set
            {
                _boolLeftView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbExlZnRWaWV3")));
            }
        }
        public bool BoolRightView
        {
            get { return _boolRightView; }
            set
            {
                _boolRightView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbFJpZ2h0Vmlldw==")));
            }
        }
        public bool BoolTopView
        {
            get { return _boolTopView; }
            set
            {
                _boolTopView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbFRvcFZpZXc=")));
            }
        }
        public bool BoolBottomView
        {
            get { return _boolBottomView; }
            set
            {
                _boolBottomView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbEJvdHRvbVZpZXc=")));
            }
        }
        public bool BoolLeft3DView
        {
            get { return _boolLeft3DView; }
            set
            {
                _boolLeft3DView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbExlZnQzRFZpZXc=")));
            }
        }
        public bool BoolRight3DView
        {
            get { return _boolRight3DView; }
            set
            {
                _boolRight3DView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbFJpZ2h0M0RWaWV3")));
            }
        }
        public bool BoolTop3DView
        {
            get { return _boolTop3DView; }
            set
            {
                _boolTop3DView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbFRvcDNEVmlldw==")));
            }
        }
        public bool BoolBottom3DView
        {
            get { return _boolBottom3DView; }
            set
            {
                _boolBottom3DView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qm9vbEJvdHRvbTNEVmlldw==")));
            }
        }
        /// <summary>
        /// Side view names start from Name. The matching 3D names are then derived from these.
        /// </summary>
        public string NameLeftView
        {
            get { return _nameLeftView; }
            set
            {
                _nameLeftView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZUxlZnRWaWV3")));
            }
        }
        public string Name3DLeftView
        {
            get { return _name3DLeftView; }
            set
            {
                _name3DLeftView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZTNETGVmdFZpZXc=")));
            }
        }
        public string NameRightView
        {
            get { return _nameRightView; }
            set
            {
                _nameRightView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZVJpZ2h0Vmlldw==")));
            }
        }
        public string Name3DRightView
        {
            get { return _name3DRightView; }
            set
            {
                _name3DRightView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZTNEUmlnaHRWaWV3")));
            }
        }
        public string NameTopView
        {
            get { return _nameTopView; }
            set
            {
                _nameTopView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZVRvcFZpZXc=")));
            }
        }
        public string Name3DTopView
        {
            get { return _name3DTopView; }
            set
            {
                _name3DTopView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZTNEVG9wVmlldw==")));
            }
        }
        public string NameBottomView
        {
            get { return _nameBottomView; }
            set
            {
                _nameBottomView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZUJvdHRvbVZpZXc=")));
            }
        }
        public string Name3DBottomView
        {
            get { return _name3DBottomView; }
            set
            {
                _name3DBottomView = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZTNEQm90dG9tVmlldw==")));
            }
        }
        /// <summary>
        /// Names of elevation view family types only, sorted ordinally in the constructor.
        /// </summary>
        public List<string> AllViewFamilyTypes
        {
            get
            {
                return _allViewFamilyTypes;
            }
            set
            {
                _allViewFamilyTypes = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("QWxsVmlld0ZhbWlseVR5cGVz")));
            }
        }

        /// <summary>
        /// Starts as the first name in AllViewFamilyTypes that contains "ChiTiet" or "Interior", or
        /// null if none does.
        /// </summary>
        public string ViewFamilyType
        {
            get
            {
                return _viewFamilyType;
            }
            set
            {
                _viewFamilyType = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Vmlld0ZhbWlseVR5cGU=")));
            }
        }

        /// <summary>
        /// The steps must run in this order. ViewCallout has to resolve before Name is read, Name
        /// before any derived name, and each side name before its 3D name. The collectors query doc
        /// on each construction, so building many instances repeats those lookups.
        /// </summary>
        public ViewCalloutExtension(Document doc, Element callout)
        {
            // Finds the view through ViewUtils.GetViewByName using the callout element's Name,
            // rather than using the element passed in, so the match depends on that name.
            ViewCallout = ViewUtils.GetViewByName(doc, callout.Name);
            Name = ViewCallout.Name;

            CheckElevationPoint = false;

            Create3dPlanView = true;
            // Name3dPlan was never assigned before this point, so the guard passes. If Name does
            // not contain the decoded search text, Name3dPlan stays null.
            if (string.IsNullOrEmpty(Name3dPlan))
            {
                if (Name.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TTE="))))
                {
                    // string.Replace changes every occurrence, not just the first. For search text
                    // S and replacement R, a Name of "aSbS" becomes "aRbR".
                    Name3dPlan = Name.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TTE=")), Encoding.UTF8.GetString(Convert.FromBase64String("TSMtMw==")));
                }
            }

            
            // Both offsets are set from decoded Base64 literals and kept as text for the offset
            // fields.
            TopOffset3dPlan = Encoding.UTF8.GetString(Convert.FromBase64String("MTc5NTc="));
            BaseOffset3dPlan = Encoding.UTF8.GetString(Convert.FromBase64String("MA=="));

            // Gathers every ViewFamilyType in the document and keeps only those whose ViewFamily
            // is Elevation.
            var viewFamilyTypes = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().Where(x => x.ViewFamily == ViewFamily.Elevation).ToList();
            // Ordinal comparison orders by character code, so uppercase sorts before lowercase.
            // For example, "Zeta" comes before "alpha".
            viewFamilyTypes.Sort((t1, t2) => string.Compare(t1.Name, t2.Name, System.StringComparison.Ordinal));
            AllViewFamilyTypes = viewFamilyTypes.Select(x => x.Name).ToList();


            // Contains here is case-sensitive, and the first match in sorted order wins. For
            // ["Alpha", "Interior B", "ChiTiet A"], the ordinal sort gives "Alpha", "ChiTiet A",
            // "Interior B", so "ChiTiet A" is chosen.
            ViewFamilyType = AllViewFamilyTypes.FirstOrDefault(x => x.Contains("ChiTiet") || x.Contains("Interior"));

            // Loads floor plan template names for the plan view. The selected template on the next
            // line is reset from a decoded literal.
            AllViewTemplates = ViewUtils.GetAllViewTemplatesWithViewType(doc, ViewType.FloorPlan, true);
            ViewTemplate = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            // Loads 3D template names and resets the chosen 3D plan template in the same way.
            AllViewTemplates3D = ViewUtils.GetAllViewTemplatesWithViewType(doc, ViewType.ThreeD, true);
            ViewTemplate3dPlan = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            // OrderBy on SheetNumber uses the default culture-aware string comparer, not a numeric
            // one, so "A10" sorts before "A2". Each entry joins number and name with " - ".
            AllSheets = SheetUtilsAv.GetAllSheetsAv(doc).OrderBy(s => s.SheetNumber).Select(s => s.SheetNumber + " - " + s.Name).ToList();
            // Index 0 gets a blank entry ahead of the sorted sheets, so the list starts with an
            // empty choice.
            AllSheets.Insert(0, "");
            ViewSheetPlanName = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            // CheckElevationPoint was set to false above, so at this point the else branch runs
            // and the side flags start false.
            if (CheckElevationPoint == true)
            {
                BoolLeftView = true;
                BoolLeft3DView = true;
                BoolRightView = true;
                BoolRight3DView = true;
                BoolTopView = true;
                BoolTop3DView = true;
                BoolBottomView = true;
                BoolBottomView = true;
            }
            else
            {
                BoolLeftView = false;
                BoolLeft3DView = false;
                BoolRightView = false;
                BoolRight3DView = false;
                BoolTopView = false;
                BoolTop3DView = false;
                BoolBottomView = false;
                BoolBottom3DView = false;
            }

            // For each side, the name is Name with the same replacement applied, or a plain copy
            // of Name when the search text is absent. So the four side names are non-null whenever
            // Name is.
            if (string.IsNullOrEmpty(NameLeftView))
            {
                if (Name.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TTE="))))
                {
                    NameLeftView = Name.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TTE=")), Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")));
                }
                else
                {
                    NameLeftView = Name;
                }
            }
            // The 3D name is built from the side name, not from Name, so the side block above must
            // run first. If the side name lacks the decoded search text, this 3D name stays null.
            if (string.IsNullOrEmpty(Name3DLeftView))
            {
                if (NameLeftView.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TQ=="))))
                {
                    Name3DLeftView = NameLeftView.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("My0x")));
                }
            }


            if (string.IsNullOrEmpty(NameRightView))
            {
                if (Name.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TTE="))))
                {
                    NameRightView = Name.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TTE=")), Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")));
                }
                else
                {
                    NameRightView = Name;
                }
            }

            // Same pattern for the right side. Its replacement literal differs from the left one,
            // so the two 3D names differ.
            if (string.IsNullOrEmpty(Name3DRightView))
            {
                if (NameRightView.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TQ=="))))
                {
                    Name3DRightView = NameRightView.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("My0z")));
                }
            }

            if (string.IsNullOrEmpty(NameTopView))
            {
                if (Name.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TTE="))))
                {
                    NameTopView = Name.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TTE=")), Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")));
                }
                else
                {
                    NameTopView = Name;
                }
            }

            // Same pattern for the top 3D name, with its own replacement literal.
            if (string.IsNullOrEmpty(Name3DTopView))
            {
                if (NameTopView.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TQ=="))))
                {
                    Name3DTopView = NameTopView.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("My00")));
                }
            }

            if (string.IsNullOrEmpty(NameBottomView))
            {
                if (Name.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TTE="))))
                {
                    NameBottomView = Name.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TTE=")), Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")));
                }
                else
                {
                    NameBottomView = Name;
                }
            }

            // Same pattern for the bottom 3D name, with its own replacement literal.
            if (string.IsNullOrEmpty(Name3DBottomView))
            {
                if (NameBottomView.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("TQ=="))))
                {
                    Name3DBottomView = NameBottomView.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("TQ==")), Encoding.UTF8.GetString(Convert.FromBase64String("My01")));
                }
            }

            // The side views draw their template choices from elevation templates, while the 3D
            // counterparts use AllViewTemplates3D.
            AllViewTemplatesElevation = ViewUtils.GetAllViewTemplatesWithViewType(doc, ViewType.Elevation, true);

            // Each side's template and 3D template selection is reset from a decoded literal, so
            // none starts out chosen from the lists.
            ViewTemplateLeftView = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            ViewTemplate3DLeftView = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            ViewTemplateRightView = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            ViewTemplate3DRightView = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            ViewTemplateTopView = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            ViewTemplate3DTopView = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            ViewTemplateBottomView = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            ViewTemplate3DBottomView = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            // All four combined offset strings are reset from decoded literals before any user
            // input.
            TopAndBaseOffsetLeft = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            TopAndBaseOffsetRight = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            TopAndBaseOffsetTop = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            TopAndBaseOffsetBottom = Encoding.UTF8.GetString(Convert.FromBase64String(""));

            // Each side's sheet choice is reset in the same way, matching the handling of
            // ViewSheetPlanName.
            ViewSheetLeftView = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            ViewSheetRightView = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            ViewSheetTopView = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            ViewSheetBottomView = Encoding.UTF8.GetString(Convert.FromBase64String(""));


        }
    }
}
