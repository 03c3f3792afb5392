/*
 * Drives a Revit tool that collects picked callout views, keeps one settings object per callout,
 * and for each one renames it, applies view templates, optionally builds sectioned 3D views, and
 * creates up to four elevations from a marker at a picked point before placing the results on
 * sheets. SelectObject fills AllViewCalloutExtensions and marks the picked item IsSelected, and
 * AddPropertyUI then copies that item's settings into the bindable properties of this view model.
 * ViewCalloutSelectionChanged copies the form values back into the selected item, so the single
 * set of form properties edits whichever item is selected. PickPoint stores the elevation marker
 * point on the selected item, and CheckNameView and CheckNameViewSameProject compare the entered
 * names. StartCreateViewCallout then runs two transactions per callout: one to rename and build
 * views, one to place them on sheets and restyle crop boxes, and it reports successes and failures
 * in a message box.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Ads
{
    /// <summary>
    /// Bindable state for the callout form; each property setter stores its value and calls
    /// OnPropertyChanged from ViewModelBase so bound controls can refresh, while the per-callout
    /// values live on ViewCalloutExtension items and are swapped in and out of these properties.
    /// </summary>
    public class ViewCalloutViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor from the active document; every Revit query and change in
        /// this class goes through Doc, so an instance works only on the document that was active
        /// when it was built.
        /// </summary>
        public UIApplication UiApp;
        public UIDocument UiDoc;
        public Document Doc;

        public string _sample;

        public string Sample
        {
            get => _sample;
            set
            {
                _sample = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Callouts picked so far, in pick order, null until the first pick passes the type check.
        /// SelectObject keeps items unique by element id, and the item with IsSelected set is the
        /// one whose settings the form shows.
        /// </summary>
        private List<ViewCalloutExtension> _allViewCalloutExtensions;
        /// <summary>
        /// Replacing the list goes through this setter and raises a change notification, but
        /// SelectObject's Add on an existing list does not pass through here, so no notification is
        /// raised for an added item.
        /// </summary>
        public List<ViewCalloutExtension> AllViewCalloutExtensions
        {
            get => _allViewCalloutExtensions;
            set
            {
                _allViewCalloutExtensions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Mirrors Create3dPlanView of the selected item; when that item flag is true,
        /// StartRenameAndViewTemplate builds a 3D view whose section box spans the callout crop
        /// bounds between two offsets from the active level.
        /// </summary>
        private bool _create3dPlan;
        public bool Create3dPlan
        {
            get => _create3dPlan;
            set
            {
                _create3dPlan = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Four elevation flags and four matching 3D flags. A 3D view for a side is built only when
        /// both flags for that side are set on the item, because its creation sits inside that
        /// side's elevation branch of StartRenameAndViewTemplate.
        /// </summary>
        private bool _boolLeftView;
        private bool _boolRightView;
        private bool _boolTopView;
        private bool _boolBottomView;
        private bool _boolLeft3DView;
        private bool _boolRight3DView;
        private bool _boolTop3DView;
        private bool _boolBottom3DView;
        public bool BoolLeftView
        {
            get => _boolLeftView;
            set
            {
                _boolLeftView = value;
                OnPropertyChanged();
            }
        }
        public bool BoolRightView
        {
            get => _boolRightView;
            set
            {
                _boolRightView = value;
                OnPropertyChanged();
            }
        }
        public bool BoolTopView
        {
            get => _boolTopView;
            set
            {
                _boolTopView = value;
                OnPropertyChanged();
            }
        }
        public bool BoolBottomView
        {
            get => _boolBottomView;
            set
            {
                _boolBottomView = value;
                OnPropertyChanged();
            }
        }
        public bool BoolLeft3DView
        {
            get => _boolLeft3DView;
            set
            {
                _boolLeft3DView = value;
                OnPropertyChanged();
            }
        }
        public bool BoolRight3DView
        {
            get => _boolRight3DView;
            set
            {
                _boolRight3DView = value;
                OnPropertyChanged();
            }
        }
        public bool BoolTop3DView
        {
            get => _boolTop3DView;
            set
            {
                _boolTop3DView = value;
                OnPropertyChanged();
            }
        }
        public bool BoolBottom3DView
        {
            get => _boolBottom3DView;
            set
            {
                _boolBottom3DView = value;
                OnPropertyChanged();
            }
        }
        private string _name3dPlan;
        public string Name3dPlan
        {
            get => _name3dPlan;
            set
            {
                _name3dPlan = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Dropdown sources; AddPropertyUI always takes these lists from the first item of
        /// AllViewCalloutExtensions, even when a different item is selected.
        /// </summary>
        private List<string> _allViewTemplates3D;
        public List<string> AllViewTemplates3D
        {
            get => _allViewTemplates3D;
            set
            {
                _allViewTemplates3D = value;
                OnPropertyChanged();
            }
        }
        private List<string> _allViewTemplateElevation;
        public List<string> AllViewTemplatesElevation
        {
            get => _allViewTemplateElevation;
            set
            {
                _allViewTemplateElevation = value;
                OnPropertyChanged();
            }
        }
        private List<string> _allSheets;
        public List<string> AllSheets
        {
            get => _allSheets;
            set
            {
                _allSheets = value;
                OnPropertyChanged();
            }
        }
        private List<string> _allViewFamilyTypes;
        public List<string> AllViewFamilyTypes
        {
            get => _allViewFamilyTypes;
            set
            {
                _allViewFamilyTypes = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Name of an elevation view family type. CreateElevationMarker looks the type up by this
        /// exact name, and AddPropertyUI falls back to the first entry of AllViewFamilyTypes when
        /// the selected item has none.
        /// </summary>
        private string _viewFamilyType;
        public string ViewFamilyType
        {
            get => _viewFamilyType;
            set
            {
                _viewFamilyType = value;
                OnPropertyChanged();
            }
        }
        private string _viewTemplate3dPlan;
        public string ViewTemplate3dPlan
        {
            get => _viewTemplate3dPlan;
            set
            {
                _viewTemplate3dPlan = value;
                OnPropertyChanged();
            }
        }
        private string _baseOffset3dPlan;
        public string BaseOffset3dPlan
        {
            get => _baseOffset3dPlan;
            set
            {
                _baseOffset3dPlan = value;
                OnPropertyChanged();
            }
        }
        private string _topOffset3dPlan;
        public string TopOffset3dPlan
        {
            get => _topOffset3dPlan;
            set
            {
                _topOffset3dPlan = value;
                OnPropertyChanged();
            }
        }
        private string _viewSheetName;
        public string ViewSheetName
        {
            get => _viewSheetName;
            set
            {
                _viewSheetName = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Target names for the generated views. CheckNameView and CheckNameViewSameProject compare
        /// these form values with ordinal, case-sensitive string equality, while creation uses the
        /// copies stored on each item.
        /// </summary>
        private string _nameLeftView;
        private string _name3DLeftView;
        public string NameLeftView
        {
            get => _nameLeftView;
            set
            {
                _nameLeftView = value;
                OnPropertyChanged();
            }
        }
        public string Name3DLeftView
        {
            get => _name3DLeftView;
            set
            {
                _name3DLeftView = value;
                OnPropertyChanged();
            }
        }

        private string _nameRightView;
        public string NameRightView
        {
            get => _nameRightView;
            set
            {
                _nameRightView = value;
                OnPropertyChanged();
            }
        }
        private string _name3DRightView;
        public string Name3DRightView
        {
            get => _name3DRightView;
            set
            {
                _name3DRightView = value;
                OnPropertyChanged();
            }
        }

        private string _nameTopView;
        public string NameTopView
        {
            get => _nameTopView;
            set
            {
                _nameTopView = value;
                OnPropertyChanged();
            }
        }
        private string _name3DTopView;
        public string Name3DTopView
        {
            get => _name3DTopView;
            set
            {
                _name3DTopView = value;
                OnPropertyChanged();
            }
        }

        private string _nameBottomView;
        public string NameBottomView
        {
            get => _nameBottomView;
            set
            {
                _nameBottomView = value;
                OnPropertyChanged();
            }
        }

        private string _name3DBottomView;
        public string Name3DBottomView
        {
            get => _name3DBottomView;
            set
            {
                _name3DBottomView = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// View template names by side. An empty string means no template for an elevation, which
        /// RenameViewFromParameterViewSection skips; for the 3D views the name is handed to
        /// ViewUtils.CreateNew3DView as it stands.
        /// </summary>
        private string _viewTemplateLeftView;
        private string _viewTemplate3DLeftView;
        public string ViewTemplateLeftView
        {
            get => _viewTemplateLeftView;
            set
            {
                _viewTemplateLeftView = value;
                OnPropertyChanged();
            }
        }
        public string ViewTemplate3DLeftView
        {
            get => _viewTemplate3DLeftView;
            set
            {
                _viewTemplate3DLeftView = value;
                OnPropertyChanged();
            }
        }
        private string _viewTemplateRightView;
        private string _viewTemplate3DRightView;
        public string ViewTemplateRightView
        {
            get => _viewTemplateRightView;
            set
            {
                _viewTemplateRightView = value;
                OnPropertyChanged();
            }
        }
        public string ViewTemplate3DRightView
        {
            get => _viewTemplate3DRightView;
            set
            {
                _viewTemplate3DRightView = value;
                OnPropertyChanged();
            }
        }
        private string _viewTemplateTopView;
        private string _viewTemplate3DTopView;
        public string ViewTemplateTopView
        {
            get => _viewTemplateTopView;
            set
            {
                _viewTemplateTopView = value;
                OnPropertyChanged();
            }
        }
        public string ViewTemplate3DTopView
        {
            get => _viewTemplate3DTopView;
            set
            {
                _viewTemplate3DTopView = value;
                OnPropertyChanged();
            }
        }
        private string _viewTemplateBottomView;
        private string _viewTemplate3DBottomView;
        public string ViewTemplateBottomView
        {
            get => _viewTemplateBottomView;
            set
            {
                _viewTemplateBottomView = value;
                OnPropertyChanged();
            }
        }
        public string ViewTemplate3DBottomView
        {
            get => _viewTemplate3DBottomView;
            set
            {
                _viewTemplate3DBottomView = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Two millimetre values joined by a colon, for example "100:200". GetTopBaseOffset returns
        /// "100" for the value added to the level-up elevation and "200" for the value added to the
        /// active level's elevation.
        /// </summary>
        private string _topAndBaseOffsetLeft;
        public string TopAndBaseOffsetLeft
        {
            get => _topAndBaseOffsetLeft;
            set
            {
                _topAndBaseOffsetLeft = value;
                OnPropertyChanged();
            }
        }
        private string _topAndBaseOffsetRight;
        public string TopAndBaseOffsetRight
        {
            get => _topAndBaseOffsetRight;
            set
            {
                _topAndBaseOffsetRight = value;
                OnPropertyChanged();
            }
        }
        private string _topAndBaseOffsetTop;
        public string TopAndBaseOffsetTop
        {
            get => _topAndBaseOffsetTop;
            set
            {
                _topAndBaseOffsetTop = value;
                OnPropertyChanged();
            }
        }
        private string _topAndBaseOffsetBottom;
        public string TopAndBaseOffsetBottom
        {
            get => _topAndBaseOffsetBottom;
            set
            {
                _topAndBaseOffsetBottom = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Full sheet names the side views and their 3D views are placed on. PlaceViewOnSheet does
        /// nothing for a null or empty name, so leaving one empty keeps that view off sheets.
        /// </summary>
        private string _viewSheetLeftView;
        public string ViewSheetLeftView
        {
            get => _viewSheetLeftView;
            set
            {
                _viewSheetLeftView = value;
                OnPropertyChanged();
            }
        }
        private string _viewSheetRightView;
        public string ViewSheetRightView
        {
            get => _viewSheetRightView;
            set
            {
                _viewSheetRightView = value;
                OnPropertyChanged();
            }
        }
        private string _viewSheetTopView;
        public string ViewSheetTopView
        {
            get => _viewSheetTopView;
            set
            {
                _viewSheetTopView = value;
                OnPropertyChanged();
            }
        }
        private string _viewSheetBottomView;
        public string ViewSheetBottomView
        {
            get => _viewSheetBottomView;
            set
            {
                _viewSheetBottomView = value;
                OnPropertyChanged();
            }
        }
        private bool _linkViewTemplate;
        public bool LinkViewTemplate
        {
            get => _linkViewTemplate;
            set
            {
                _linkViewTemplate = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Reads and writes the same field as LinkViewTemplate, so setting either property changes
        /// the value both return.
        /// </summary>
        public bool LinkViewTemplate3D
        {
            get => _linkViewTemplate;
            set
            {
                _linkViewTemplate = value;
                OnPropertyChanged();
            }
        }
        private bool _linkTopBaseOffset;
        public bool LinkTopBaseOffset
        {
            get => _linkTopBaseOffset;
            set
            {
                _linkTopBaseOffset = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this path is built from a new
        /// AConstraint's SettingFolder whenever an instance is created.
        /// </summary>
        private string _pathSetting = Path.Combine(new AConstraint(null).SettingFolder, "AaBb53", "ViewCalloutElevation.txt");
        /// <summary>
        /// Requires an active document: ActiveUIDocument and its Document are read straight away,
        /// so the call fails with no document open; LoadConfig then sets the link flags.
        /// </summary>
        public ViewCalloutViewModel(UIApplication uiapp)
        {
            UiApp = uiapp;
            UiDoc = UiApp.ActiveUIDocument;
            Doc = UiDoc.Document;

            LoadConfig();
        }

        /// <summary>
        /// Sets the flags through their properties rather than fields so change notifications are
        /// raised; because both template link properties share one field, the second line sets the
        /// same value again.
        /// </summary>
        internal void LoadConfig()
        {
            LinkViewTemplate = true;
            LinkViewTemplate3D = true;
            LinkTopBaseOffset = true;
        }
        /// <returns>whether a callout was picked (false after Esc or a viewer that is not a callout)</returns>
        internal bool SelectObject()
        {
            // The result is AllViewCalloutExtensions != null, not whether this pick worked: after
            // Esc, or after an exception, it is still true when earlier picks filled the list. It
            // returns false at once only when the picked element's type check fails.
            try
            {
                // PickObject throws when the user cancels with Esc; the empty catch below absorbs
                // that, so a cancelled pick leaves the list and the form values untouched.
                Reference reference = UiDoc.Selection.PickObject(ObjectType.Element, new ViewCalloutSelectionFilter(), "Pick Elevation");
                if (reference != null)
                {
                    Element element = Doc.GetElement(reference);
                    // The element's type decides acceptance: only an element whose ViewFamilyType
                    // has ViewFamily.FloorPlan goes on; anything else shows an error box and
                    // returns false without changing the list.
                    var elementType = Doc.GetElement(element.GetTypeId()) as ViewFamilyType;
                    if (elementType == null || elementType.ViewFamily != ViewFamily.FloorPlan)
                    {
                        System.Windows.Forms.MessageBox.Show("Chào bạn,công cụ này chỉ áp dụng cho drawing view Elevation nhé!!", "Thông báo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return false;
                    }

                    var viewCallout = new ViewCalloutExtension(Doc, element);
                    // Duplicate picks are ignored: the new wrapper is added only when no item has
                    // the same element id, so picking the same callout twice keeps one entry and
                    // just moves the selection to it.
                    if (AllViewCalloutExtensions != null && AllViewCalloutExtensions.Count > 0)
                    {
                        bool valueCheck = false;
                        foreach (var item in AllViewCalloutExtensions)
                        {
                            // Ids are compared through their string forms, so two wrappers of the
                            // same element match even though they are separate objects.
                            if (item.ViewCallout.Id.ToString().Equals(viewCallout.ViewCallout.Id.ToString()))
                            {
                                valueCheck = true;
                                break;
                            }
                        }
                        if (!valueCheck)
                        {
                            AllViewCalloutExtensions.Add(viewCallout);
                        }

                        // Marks the picked callout as the only selected item, whether it was just
                        // added or already present; every other item is cleared so AddPropertyUI
                        // and ViewCalloutSelectionChanged act on this one.
                        foreach (var item in AllViewCalloutExtensions)
                        {
                            if (!item.ViewCallout.Id.ToString().Equals(viewCallout.ViewCallout.Id.ToString()))
                            {
                                item.IsSelected = false;
                            }
                            else
                            {
                                item.IsSelected = true;
                            }
                        }
                    }
                    else
                    {
                        // First pick: a new list is created with the wrapper as its only item, and
                        // the check below selects it if the wrapper does not start selected.
                        AllViewCalloutExtensions = new List<ViewCalloutExtension>();
                        AllViewCalloutExtensions.Add(viewCallout);
                    }

                    // Guarantees at least one selected item after a pick. In the existing-list
                    // branch the picked item is always selected already, so this fallback to the
                    // first item matters for the new-list branch.
                    if (AllViewCalloutExtensions != null && AllViewCalloutExtensions.Count > 0)
                    {
                        bool valueCheckSelect = false;
                        foreach (var item in AllViewCalloutExtensions)
                        {
                            if (item.IsSelected)
                            {
                                valueCheckSelect = true;
                                break;
                            }
                        }
                        if (!valueCheckSelect)
                        {
                            AllViewCalloutExtensions.First().IsSelected = true;
                        }
                    }
                }

                // Refreshes the form from the selected item. It runs inside the try, so an
                // exception from it, such as an empty AllViewFamilyTypes, is swallowed by the
                // catch.
                AddPropertyUI();
            }
            catch
            {
            }
            return AllViewCalloutExtensions != null;
        }
        /// <summary>
        /// Stores a picked point on the selected item and turns on all eight view flags there, so
        /// elevations and 3D views for every side are created later unless the user clears them.
        /// Only the item changes; the form's flag properties keep their old values until
        /// AddPropertyUI copies them again. Cancel and errors are absorbed by the empty catch.
        /// </summary>
        internal void PickPoint()
        {
            try
            {
                var point = InteropUtils.CustomPickPoint(UiApp, Brushes.Red, ObjectSnapTypes.None, "Pick Point");
                if (point != null)
                {
                    foreach (var item in AllViewCalloutExtensions)
                    {
                        if (item.IsSelected)
                        {
                            // CheckElevationPoint is what StartRenameAndViewTemplate tests before
                            // creating the marker, so a callout without a picked point gets no
                            // elevations at all.
                            item.CheckElevationPoint = true;
                            item.PointElevation = point;

                            item.BoolLeftView = true;
                            item.BoolLeft3DView = true;
                            item.BoolRightView = true;
                            item.BoolRight3DView = true;
                            item.BoolTopView = true;
                            item.BoolTop3DView = true;
                            item.BoolBottomView = true;
                            item.BoolBottom3DView = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Copies the selected item's settings into the form properties, the reverse of
        /// ViewCalloutSelectionChanged. It needs a non-empty AllViewCalloutExtensions, because
        /// First() throws on an empty list and the access fails on null.
        /// </summary>
        internal void AddPropertyUI()
        {
            // The dropdown sources always come from the first picked callout, so they are the same
            // lists whichever item is selected.
            AllViewTemplates3D = AllViewCalloutExtensions.First().AllViewTemplates3D;
            AllSheets = AllViewCalloutExtensions.First().AllSheets;
            AllViewTemplatesElevation = AllViewCalloutExtensions.First().AllViewTemplatesElevation;
            AllViewFamilyTypes = AllViewCalloutExtensions.First().AllViewFamilyTypes;

            foreach (var item in AllViewCalloutExtensions)
            {
                if (item.IsSelected)
                {
                    // An empty or null family type on the item is replaced in the form by the
                    // first available type; the item itself keeps its empty value until
                    // ViewCalloutSelectionChanged writes the form value back.
                    if (string.IsNullOrEmpty(item.ViewFamilyType))
                    {
                        ViewFamilyType = AllViewFamilyTypes.First();
                    }
                    else
                    {
                        ViewFamilyType = item.ViewFamilyType;
                    }

                    Create3dPlan = item.Create3dPlanView;
                    BoolLeftView = item.BoolLeftView;
                    BoolLeft3DView = item.BoolLeft3DView;
                    BoolRightView = item.BoolRightView;
                    BoolRight3DView = item.BoolRight3DView;
                    BoolTopView = item.BoolTopView;
                    BoolTop3DView = item.BoolTop3DView;
                    BoolBottomView = item.BoolBottomView;
                    BoolBottom3DView = item.BoolBottom3DView;

                    Name3dPlan = item.Name3dPlan;
                    ViewTemplate3dPlan = item.ViewTemplate3dPlan;
                    TopOffset3dPlan = item.TopOffset3dPlan;
                    BaseOffset3dPlan = item.BaseOffset3dPlan;
                    NameLeftView = item.NameLeftView;
                    Name3DLeftView = item.Name3DLeftView;
                    NameRightView = item.NameRightView;
                    Name3DRightView = item.Name3DRightView;
                    NameTopView = item.NameTopView;
                    Name3DTopView = item.Name3DTopView;
                    NameBottomView = item.NameBottomView;
                    Name3DBottomView = item.Name3DBottomView;

                    ViewTemplateLeftView = item.ViewTemplateLeftView;
                    ViewTemplate3DLeftView = item.ViewTemplate3DLeftView;
                    ViewTemplateRightView = item.ViewTemplateRightView;
                    ViewTemplate3DRightView = item.ViewTemplate3DRightView;
                    ViewTemplateTopView = item.ViewTemplateTopView;
                    ViewTemplate3DTopView = item.ViewTemplate3DTopView;
                    ViewTemplateBottomView = item.ViewTemplateBottomView;
                    ViewTemplate3DBottomView = item.ViewTemplate3DBottomView;

                    TopAndBaseOffsetLeft = item.TopAndBaseOffsetLeft;
                    TopAndBaseOffsetRight = item.TopAndBaseOffsetRight;
                    TopAndBaseOffsetTop = item.TopAndBaseOffsetTop;
                    TopAndBaseOffsetBottom = item.TopAndBaseOffsetBottom;

                    ViewSheetLeftView = item.ViewSheetLeftView;
                    ViewSheetRightView = item.ViewSheetRightView;
                    ViewSheetTopView = item.ViewSheetTopView;
                    ViewSheetBottomView = item.ViewSheetBottomView;

                    // Only the first selected item is copied; the loop stops here even if more
                    // than one item has IsSelected set.
                    break;
                }
            }
        }
        /// <summary>
        /// Writes every form value back into the first selected item, the reverse of AddPropertyUI,
        /// so edits made in the form are kept on that item. Name, ViewTemplate and
        /// ViewSheetPlanName are not part of this copy.
        /// </summary>
        internal void ViewCalloutSelectionChanged()
        {
            foreach (var item in AllViewCalloutExtensions)
            {
                if (item.IsSelected)
                {
                    item.ViewFamilyType = ViewFamilyType;
                    item.Create3dPlanView = Create3dPlan;
                    item.BoolLeftView = BoolLeftView;
                    item.BoolLeft3DView = BoolLeft3DView;
                    item.BoolRightView = BoolRightView;
                    item.BoolRight3DView = BoolRight3DView;
                    item.BoolTopView = BoolTopView;
                    item.BoolTop3DView = BoolTop3DView;
                    item.BoolBottomView = BoolBottomView;
                    item.BoolBottom3DView = BoolBottom3DView;

                    item.Name3dPlan = Name3dPlan;
                    item.ViewTemplate3dPlan = ViewTemplate3dPlan;
                    item.BaseOffset3dPlan = BaseOffset3dPlan;
                    item.TopOffset3dPlan = TopOffset3dPlan;
                    item.NameLeftView = NameLeftView;
                    item.Name3DLeftView = Name3DLeftView;
                    item.NameRightView = NameRightView;
                    item.Name3DRightView = Name3DRightView;
                    item.NameTopView = NameTopView;
                    item.Name3DTopView = Name3DTopView;
                    item.NameBottomView = NameBottomView;
                    item.Name3DBottomView = Name3DBottomView;

                    item.ViewTemplateLeftView = ViewTemplateLeftView;
                    item.ViewTemplate3DLeftView = ViewTemplate3DLeftView;
                    item.ViewTemplateRightView = ViewTemplateRightView;
                    item.ViewTemplate3DRightView = ViewTemplate3DRightView;
                    item.ViewTemplateTopView = ViewTemplateTopView;
                    item.ViewTemplate3DTopView = ViewTemplate3DTopView;
                    item.ViewTemplateBottomView = ViewTemplateBottomView;
                    item.ViewTemplate3DBottomView = ViewTemplate3DBottomView;

                    item.TopAndBaseOffsetLeft = TopAndBaseOffsetLeft;
                    item.TopAndBaseOffsetRight = TopAndBaseOffsetRight;
                    item.TopAndBaseOffsetTop = TopAndBaseOffsetTop;
                    item.TopAndBaseOffsetBottom = TopAndBaseOffsetBottom;

                    item.ViewSheetLeftView = ViewSheetLeftView;
                    item.ViewSheetRightView = ViewSheetRightView;
                    item.ViewSheetTopView = ViewSheetTopView;
                    item.ViewSheetBottomView = ViewSheetBottomView;


                    break;
                }
            }
        }
        /// <summary>
        /// Index picks the side: 0 uses the left settings, 1 top, 2 right and 3 bottom, matching
        /// the marker index each elevation was created with. Any other index leaves both values
        /// empty, so the name is set to an empty string and no template is applied.
        /// </summary>
        internal void RenameViewFromParameterViewSection(ViewSection view, ViewCalloutExtension viewCallout, int index)
        {
            string nameView = "";
            string viewTemplate = "";

            if (index == 0)
            {
                nameView = viewCallout.NameLeftView;
                viewTemplate = viewCallout.ViewTemplateLeftView;
            }
            else if (index == 1)
            {
                nameView = viewCallout.NameTopView;
                viewTemplate = viewCallout.ViewTemplateTopView;
            }
            else if (index == 2)
            {
                nameView = viewCallout.NameRightView;
                viewTemplate = viewCallout.ViewTemplateRightView;
            }
            else if (index == 3)
            {
                nameView = viewCallout.NameBottomView;
                viewTemplate = viewCallout.ViewTemplateBottomView;
            }
            // The view is renamed through its VIEW_NAME parameter; Revit rejects a name already
            // used by another view, so CheckNameViewSameProject is meant to run first.
            view.get_Parameter(BuiltInParameter.VIEW_NAME).Set(nameView);
            // A null template name makes this Equals call throw; an empty one skips the template,
            // and a non-empty one is looked up by name through ViewUtils.GetViewTemplateByName.
            if (!viewTemplate.Equals(""))
            {
                view.get_Parameter(BuiltInParameter.VIEW_TEMPLATE).Set(ViewUtils.GetViewTemplateByName(Doc, viewTemplate).Id);
            }
        }
        /// <summary>
        /// Runs inside an open transaction with the callout as the active view, because the active
        /// view supplies the level and the parent view of every elevation. It renames and templates
        /// the callout, optionally builds the 3D plan view, then creates the marker and the chosen
        /// elevations with crop shapes and section boxes, storing each created view in allViewToAdd
        /// for the placing step.
        /// </summary>
        public void StartRenameAndViewTemplate(ViewCalloutExtension viewCallout, ViewToAddExtension allViewToAdd)
        {
            // Chooses levelUp by name. In the reversed level list it is the entry just after the
            // active level, or the active level itself when that is the last entry. Example:
            // reversed list [L3, L2, L1] with active L2 gives L1; with active L1 it gives L1
            // again. levelUp stays null when no level name matches.
            var activeViewLevel = LevelUtils.GetActiveViewLevel(Doc);
            var levelUp = (Level)null;
            var listAllLevel = LevelUtils.GetAllLevelSortWithElevation(Doc);
            listAllLevel.Reverse();
            for (int i = 0; i < listAllLevel.Count; i++)
            {
                if (listAllLevel[i].Name.Equals(activeViewLevel.Name))
                {
                    if (!(listAllLevel[i].Name.Equals(listAllLevel.Last().Name)))
                    {
                        levelUp = listAllLevel[i + 1];
                    }
                    else
                    {
                        levelUp = listAllLevel[i];
                    }
                    break;
                }
            }

            // The callout view is stored as the plan entry so the placing step puts it on
            // ViewSheetPlanName and restyles its crop box.
            var view = (View)viewCallout.ViewCallout;
            allViewToAdd.ViewPlan = view;

            // ViewTemplate and Name come from the item directly; they are not among the values
            // copied back from the form.
            if (!viewCallout.ViewTemplate.Equals(""))
            {
                view.get_Parameter(BuiltInParameter.VIEW_TEMPLATE).Set(ViewUtils.GetViewTemplateByName(Doc, viewCallout.ViewTemplate).Id);
            }
            // Renaming only when the name differs avoids setting VIEW_NAME to the value it already
            // holds.
            if (!view.Name.Equals(viewCallout.Name))
            {
                view.get_Parameter(BuiltInParameter.VIEW_NAME).Set(viewCallout.Name);
            }

            View3D view3D = null;
            // Bounds of the callout's crop: the start point of each curve in the first crop loop
            // is collected and its minimum and maximum X and Y are taken. For a rectangular crop
            // with corners (0,0) and (20,10), minX 0, maxX 20, minY 0, maxY 10. First() throws
            // when the crop shape has no loops.
            var cropManager = view.GetCropRegionShapeManager();
            var curvesRectangle = cropManager.GetCropShape();
            var listPoint = new List<XYZ>();
            foreach (var curve in curvesRectangle.First())
            {
                listPoint.Add(curve.GetEndPoint(0));
            }
            double minX = listPoint.Min(p => p.X);
            double maxX = listPoint.Max(p => p.X);
            double minY = listPoint.Min(p => p.Y);
            double maxY = listPoint.Max(p => p.Y);
            // The 3D plan view uses the full crop bounds and the 3D plan offsets, not the
            // colon-separated side offsets used by the elevations.
            if (viewCallout.Create3dPlanView)
            {
                view3D = Create3DPlanView(activeViewLevel, viewCallout, minX, minY, maxX, maxY);
                allViewToAdd.View3dPlan = view3D;
            }

            if (viewCallout.CheckElevationPoint)
            {
                // One marker serves all four sides; each side below creates its elevation at a
                // different marker index, so the marker exists only when a point was picked.
                var elevationMark = CreateElevationMarker(viewCallout);
                //Start View Left
                if (viewCallout.BoolLeftView)
                {
                    // Marker index 0 is the left side; the parent is Doc.ActiveView, which
                    // StartCreateViewCallout set to this callout.
                    var viewElevationLeft = elevationMark.CreateElevation(Doc, Doc.ActiveView.Id, 0);
                    RenameViewFromParameterViewSection(viewElevationLeft, viewCallout, 0);
                    var crop = viewElevationLeft.GetCropRegionShapeManager();
                    double baseOffset;
                    // When levelUp is the active level, 3600 mm is added before the base part of
                    // the offset. Example with "100:200": baseOffset is levelUp elevation plus
                    // MmToFeet(3700) in that case, otherwise levelUp elevation plus MmToFeet(100).
                    if (levelUp != null && levelUp.Name.Equals(activeViewLevel.Name))
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(3600 + Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetLeft, true))));
                    }
                    else
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetLeft, true))));
                    }
                    double topOffset = (activeViewLevel.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetLeft, false))));

                    // Left and right crops are vertical rectangles in the plane X = picked point
                    // X, spanning minY to maxY horizontally and from topOffset to baseOffset
                    // vertically; the four corners are joined in order into a closed loop.
                    XYZ pt1 = new XYZ(viewCallout.PointElevation.X, minY, topOffset);
                    XYZ pt2 = new XYZ(viewCallout.PointElevation.X, minY, baseOffset);
                    XYZ pt3 = new XYZ(viewCallout.PointElevation.X, maxY, baseOffset);
                    XYZ pt4 = new XYZ(viewCallout.PointElevation.X, maxY, topOffset);

                    // TryCreateLine returns null for two corners closer than 1 mm, which happens
                    // when topOffset and baseOffset come out equal or minY equals maxY.
                    Line line1 = TryCreateLine(pt1, pt2);
                    Line line2 = TryCreateLine(pt2, pt3);
                    Line line3 = TryCreateLine(pt3, pt4);
                    Line line4 = TryCreateLine(pt4, pt1);
                    CurveLoop curveLoop = CurveLoop.Create(new List<Curve> { line1, line2, line3, line4 });
                    crop.SetCropShape(curveLoop);

                    View3D view3DLeft = null;
                    if (viewCallout.BoolLeft3DView)
                    {
                        // The left 3D section box covers the crop from minX up to the picked
                        // point's X. Example: crop X 0 to 20 with a point at X 8 gives a box from
                        // 0 to 8.
                        view3DLeft = Create3DView("L", activeViewLevel, viewCallout, minX, minY, viewCallout.PointElevation.X, maxY, topOffset, baseOffset);
                    }

                    allViewToAdd.ViewLeft = viewElevationLeft;
                    allViewToAdd.View3dLeft = view3DLeft;
                }

                //Start View Top
                if (viewCallout.BoolTopView)
                {
                    // Marker index 1 is the top side, named and templated from the top settings.
                    var elevationTop = elevationMark.CreateElevation(Doc, Doc.ActiveView.Id, 1);
                    RenameViewFromParameterViewSection(elevationTop, viewCallout, 1);
                    var crop = elevationTop.GetCropRegionShapeManager();

                    double baseOffset;
                    if (levelUp != null && levelUp.Name.Equals(activeViewLevel.Name))
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(3600 + Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetTop, true))));
                    }
                    else
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetTop, true))));
                    }
                    double topOffset = (activeViewLevel.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetTop, false))));

                    // Top and bottom crops lie in the plane Y = picked point Y and span minX to
                    // maxX horizontally, so they cut across the callout the other way from the
                    // left and right crops.
                    XYZ pt1 = new XYZ(minX, viewCallout.PointElevation.Y, topOffset);
                    XYZ pt2 = new XYZ(minX, viewCallout.PointElevation.Y, baseOffset);
                    XYZ pt3 = new XYZ(maxX, viewCallout.PointElevation.Y, baseOffset);
                    XYZ pt4 = new XYZ(maxX, viewCallout.PointElevation.Y, topOffset);

                    Line line1 = TryCreateLine(pt1, pt2);
                    Line line2 = TryCreateLine(pt2, pt3);
                    Line line3 = TryCreateLine(pt3, pt4);
                    Line line4 = TryCreateLine(pt4, pt1);
                    CurveLoop curveLoop = CurveLoop.Create(new List<Curve> { line1, line2, line3, line4 });
                    crop.SetCropShape(curveLoop);

                    View3D view3DTop = null;
                    if (viewCallout.BoolTop3DView)
                    {
                        // The top 3D box covers from the picked point's Y up to maxY; with crop Y
                        // 0 to 10 and a point at Y 4 it spans 4 to 10.
                        view3DTop = Create3DView("T", activeViewLevel, viewCallout, minX, viewCallout.PointElevation.Y, maxX, maxY, topOffset, baseOffset);
                    }
                    allViewToAdd.ViewTop = elevationTop;
                    allViewToAdd.View3dTop = view3DTop;
                }

                //Start View Right
                if (viewCallout.BoolRightView)
                {
                    // Marker index 2 is the right side; its crop uses the same plane as the left
                    // crop, X = picked point X.
                    var elevationRight = elevationMark.CreateElevation(Doc, Doc.ActiveView.Id, 2);
                    RenameViewFromParameterViewSection(elevationRight, viewCallout, 2);
                    var crop = elevationRight.GetCropRegionShapeManager();
                    double baseOffset;
                    if (levelUp != null && levelUp.Name.Equals(activeViewLevel.Name))
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(3600 + Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetRight, true))));
                    }
                    else
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetRight, true))));
                    }
                    double topOffset = (activeViewLevel.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetRight, false))));

                    XYZ pt1 = new XYZ(viewCallout.PointElevation.X, minY, topOffset);
                    XYZ pt2 = new XYZ(viewCallout.PointElevation.X, minY, baseOffset);
                    XYZ pt3 = new XYZ(viewCallout.PointElevation.X, maxY, baseOffset);
                    XYZ pt4 = new XYZ(viewCallout.PointElevation.X, maxY, topOffset);

                    Line line1 = TryCreateLine(pt1, pt2);
                    Line line2 = TryCreateLine(pt2, pt3);
                    Line line3 = TryCreateLine(pt3, pt4);
                    Line line4 = TryCreateLine(pt4, pt1);
                    CurveLoop curveLoop = CurveLoop.Create(new List<Curve> { line1, line2, line3, line4 });
                    crop.SetCropShape(curveLoop);

                    View3D view3DRight = null;
                    if (viewCallout.BoolRight3DView)
                    {
                        // The right 3D box covers from the picked point's X to maxX, the
                        // complement of the left box; with crop X 0 to 20 and a point at X 8 it
                        // spans 8 to 20.
                        view3DRight = Create3DView("R", activeViewLevel, viewCallout, viewCallout.PointElevation.X, minY, maxX, maxY, topOffset, baseOffset);
                    }
                    allViewToAdd.ViewRight = elevationRight;
                    allViewToAdd.View3dRight = view3DRight;
                }

                //Start View Bottom
                if (viewCallout.BoolBottomView)
                {
                    // Marker index 3 is the bottom side; its crop uses the same plane as the top
                    // crop, Y = picked point Y.
                    var elevationBottom = elevationMark.CreateElevation(Doc, Doc.ActiveView.Id, 3);
                    RenameViewFromParameterViewSection(elevationBottom, viewCallout, 3);
                    var crop = elevationBottom.GetCropRegionShapeManager();

                    double baseOffset;
                    if (levelUp != null && levelUp.Name.Equals(activeViewLevel.Name))
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(3600 + Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetBottom, true))));
                    }
                    else
                    {
                        baseOffset = (levelUp.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetBottom, true))));
                    }
                    double topOffset = (activeViewLevel.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(GetTopBaseOffset(viewCallout.TopAndBaseOffsetBottom, false))));

                    XYZ pt1 = new XYZ(minX, viewCallout.PointElevation.Y, topOffset);
                    XYZ pt2 = new XYZ(minX, viewCallout.PointElevation.Y, baseOffset);
                    XYZ pt3 = new XYZ(maxX, viewCallout.PointElevation.Y, baseOffset);
                    XYZ pt4 = new XYZ(maxX, viewCallout.PointElevation.Y, topOffset);

                    Line line1 = TryCreateLine(pt1, pt2);
                    Line line2 = TryCreateLine(pt2, pt3);
                    Line line3 = TryCreateLine(pt3, pt4);
                    Line line4 = TryCreateLine(pt4, pt1);
                    CurveLoop curveLoop = CurveLoop.Create(new List<Curve> { line1, line2, line3, line4 });
                    crop.SetCropShape(curveLoop);

                    View3D view3DBottom = null;
                    if (viewCallout.BoolBottom3DView)
                    {
                        // The bottom 3D box covers from minY to the picked point's Y, the
                        // complement of the top box; with crop Y 0 to 10 and a point at Y 4 it
                        // spans 0 to 4.
                        view3DBottom = Create3DView("B", activeViewLevel, viewCallout, minX, minY, maxX, viewCallout.PointElevation.Y, topOffset, baseOffset);
                    }
                    allViewToAdd.ViewBottom = elevationBottom;
                    allViewToAdd.View3dBottom = view3DBottom;
                }
            }
        }
        /// <summary>
        /// Returns false when any picked callout's Name equals one of the nine form names, or when
        /// any two of the nine form names are equal; the pairwise tests do not depend on the item
        /// but run once per item. An empty list returns true. Comparisons are ordinal and
        /// case-sensitive, and a null form name throws once its Equals call is reached.
        /// </summary>
        internal bool CheckNameView()
        {
            bool flag = true;
            foreach (var item in AllViewCalloutExtensions)
            {
                // Each branch tests one name against the callout name and the other eight; the
                // branches only decide when flag becomes false, and the loop keeps going after
                // that.
                if (item.Name.Equals(Name3dPlan) || item.Name.Equals(Name3DLeftView) || item.Name.Equals(Name3DRightView) || item.Name.Equals(Name3DTopView) || item.Name.Equals(Name3DBottomView)
                    || item.Name.Equals(NameLeftView) || item.Name.Equals(NameRightView) || item.Name.Equals(NameTopView) || item.Name.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (Name3dPlan.Equals(item.Name) || Name3dPlan.Equals(Name3DLeftView) || Name3dPlan.Equals(Name3DRightView) || Name3dPlan.Equals(Name3DTopView) || Name3dPlan.Equals(Name3DBottomView)
                    || Name3dPlan.Equals(NameLeftView) || Name3dPlan.Equals(NameRightView) || Name3dPlan.Equals(NameTopView) || Name3dPlan.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (Name3DLeftView.Equals(item.Name) || Name3DLeftView.Equals(Name3dPlan) || Name3DLeftView.Equals(Name3DRightView) || Name3DLeftView.Equals(Name3DTopView) || Name3DLeftView.Equals(Name3DBottomView)
                    || Name3DLeftView.Equals(NameLeftView) || Name3DLeftView.Equals(NameRightView) || Name3DLeftView.Equals(NameTopView) || Name3DLeftView.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (Name3DRightView.Equals(item.Name) || Name3DRightView.Equals(Name3dPlan) || Name3DRightView.Equals(Name3DLeftView) || Name3DRightView.Equals(Name3DTopView) || Name3DRightView.Equals(Name3DBottomView)
                    || Name3DRightView.Equals(NameLeftView) || Name3DRightView.Equals(NameRightView) || Name3DRightView.Equals(NameTopView) || Name3DRightView.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (Name3DTopView.Equals(item.Name) || Name3DTopView.Equals(Name3dPlan) || Name3DTopView.Equals(Name3DLeftView) || Name3DTopView.Equals(Name3DRightView) || Name3DTopView.Equals(Name3DBottomView)
                    || Name3DTopView.Equals(NameLeftView) || Name3DTopView.Equals(NameRightView) || Name3DTopView.Equals(NameTopView) || Name3DTopView.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (Name3DBottomView.Equals(item.Name) || Name3DBottomView.Equals(Name3dPlan) || Name3DBottomView.Equals(Name3DLeftView) || Name3DBottomView.Equals(Name3DRightView) || Name3DBottomView.Equals(Name3DTopView)
                    || Name3DBottomView.Equals(NameLeftView) || Name3DBottomView.Equals(NameRightView) || Name3DBottomView.Equals(NameTopView) || Name3DBottomView.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (NameLeftView.Equals(item.Name) || NameLeftView.Equals(Name3dPlan) || NameLeftView.Equals(Name3DLeftView) || NameLeftView.Equals(Name3DRightView) || NameLeftView.Equals(Name3DTopView) || NameLeftView.Equals(Name3DBottomView)
                    || NameLeftView.Equals(NameRightView) || NameLeftView.Equals(NameTopView) || NameLeftView.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (NameRightView.Equals(item.Name) || NameRightView.Equals(Name3dPlan) || NameRightView.Equals(Name3DLeftView) || NameRightView.Equals(Name3DRightView) || NameRightView.Equals(Name3DTopView) || NameRightView.Equals(Name3DBottomView)
                    || NameRightView.Equals(NameLeftView) || NameRightView.Equals(NameTopView) || NameRightView.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (NameTopView.Equals(item.Name) || NameTopView.Equals(Name3dPlan) || NameTopView.Equals(Name3DLeftView) || NameTopView.Equals(Name3DRightView) || NameTopView.Equals(Name3DTopView) || NameTopView.Equals(Name3DBottomView)
                    || NameTopView.Equals(NameLeftView) || NameTopView.Equals(NameRightView) || NameTopView.Equals(NameBottomView))
                {
                    flag = false;
                }
                else if (NameBottomView.Equals(item.Name) || NameBottomView.Equals(Name3dPlan) || NameBottomView.Equals(Name3DLeftView) || NameBottomView.Equals(Name3DRightView) || NameBottomView.Equals(Name3DTopView) || NameBottomView.Equals(Name3DBottomView)
                    || NameBottomView.Equals(NameLeftView) || NameBottomView.Equals(NameRightView) || NameBottomView.Equals(NameTopView))
                {
                    flag = false;
                }
            }

            return flag;
        }
        /// <summary>
        /// Returns false when any of the nine form names already belongs to a view returned by
        /// ViewUtilsRnv.GetAllViewsRnv; the test does not use the loop item, so it decides on the
        /// first pass, and an empty AllViewCalloutExtensions returns true without checking.
        /// </summary>
        internal bool CheckNameViewSameProject()
        {
            // Names are collected once into a list, so each Contains below is a linear,
            // case-sensitive scan of that list.
            var listAllViewInProject = ViewUtilsRnv.GetAllViewsRnv(Doc).Select(v => v.Name).ToList();
            bool flag = true;
            foreach (var item in AllViewCalloutExtensions)
            {
                if (listAllViewInProject.Contains(Name3dPlan) || listAllViewInProject.Contains(Name3DLeftView) || listAllViewInProject.Contains(Name3DRightView) || listAllViewInProject.Contains(Name3DTopView) || listAllViewInProject.Contains(Name3DBottomView)
                    || listAllViewInProject.Contains(NameLeftView) || listAllViewInProject.Contains(NameRightView) || listAllViewInProject.Contains(NameTopView) || listAllViewInProject.Contains(NameBottomView))
                {
                    flag = false;
                    break;
                }
            }

            return flag;
        }
        /// <summary>
        /// Processes every picked callout in list order and counts each one as a success or a
        /// failure. A failure in one callout does not stop the others; its message is appended to
        /// the log shown in the final box.
        /// </summary>
        internal void StartCreateViewCallout()
        {
            int successNumber = 0;
            int errorNumber = 0;
            string errorLog = "";

            // One Transaction object is reused: it is started and committed twice per callout, and
            // only the transaction open when an exception occurs is rolled back.
            Transaction transaction = new Transaction(Doc);
            {
                foreach (var viewCallout in AllViewCalloutExtensions)
                {
                    try
                    {
                        // The callout becomes the active view first, because
                        // StartRenameAndViewTemplate reads the active view's level and uses the
                        // active view as the parent of each elevation.
                        UiDoc.ActiveView = viewCallout.ViewCallout;
                        // The failure options are read, given a DeleteWarningSuperTB preprocessor
                        // and applied after Start, and the same is repeated for the second
                        // transaction.
                        FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
                        transaction.Start("Start rename and view template");
                        failureHandlingOptions.SetFailuresPreprocessor(new DeleteWarningSuperTB());
                        transaction.SetFailureHandlingOptions(failureHandlingOptions);

                        ViewToAddExtension viewToAdd = new ViewToAddExtension();

                        // Creates or renames all views for this callout and records them in
                        // viewToAdd; committing here keeps them even if the placing step that
                        // follows fails.
                        StartRenameAndViewTemplate(viewCallout, viewToAdd);
                        transaction.Commit();

                        // Second transaction: sheet placement and crop box styling. If it throws,
                        // only this part rolls back and the views from the first commit remain in
                        // the document.
                        transaction.Start("Start place views 1");
                        failureHandlingOptions.SetFailuresPreprocessor(new DeleteWarningSuperTB());
                        transaction.SetFailureHandlingOptions(failureHandlingOptions);
                        {
                            //Start place Left view
                            PlaceViewOnSheet(viewToAdd.ViewLeft, viewCallout.ViewSheetLeftView);
                            // Detail number 1 to 4 goes to the left, top, right and bottom views
                            // in that order, and SetView runs after placement so the sheet already
                            // holds the view.
                            SetView(viewToAdd.ViewLeft, "1", viewCallout.ViewSheetLeftView);
                            //Start place Top view
                            PlaceViewOnSheet(viewToAdd.ViewTop, viewCallout.ViewSheetTopView);
                            SetView(viewToAdd.ViewTop, "2", viewCallout.ViewSheetTopView);
                            //Start place Right view
                            PlaceViewOnSheet(viewToAdd.ViewRight, viewCallout.ViewSheetRightView);
                            SetView(viewToAdd.ViewRight, "3", viewCallout.ViewSheetRightView);
                            //Start place Bottom view
                            PlaceViewOnSheet(viewToAdd.ViewBottom, viewCallout.ViewSheetBottomView);
                            SetView(viewToAdd.ViewBottom, "4", viewCallout.ViewSheetBottomView);
                            //Start place Plan view
                            PlaceViewOnSheet(viewToAdd.ViewPlan, viewCallout.ViewSheetPlanName);

                            //Start place 3D views
                            PlaceViewOnSheet(viewToAdd.View3dPlan, viewCallout.ViewSheetPlanName);
                            PlaceViewOnSheet(viewToAdd.View3dLeft, viewCallout.ViewSheetLeftView);
                            PlaceViewOnSheet(viewToAdd.View3dTop, viewCallout.ViewSheetTopView);
                            PlaceViewOnSheet(viewToAdd.View3dRight, viewCallout.ViewSheetRightView);
                            PlaceViewOnSheet(viewToAdd.View3dBottom, viewCallout.ViewSheetBottomView);

                            //Start Line Cuts for Elevation Views
                            UpdateLineCut(viewToAdd.ViewLeft);
                            // Crop box styling is applied to the four elevations and the callout
                            // view, not to the 3D views.
                            UpdateLineCut(viewToAdd.ViewTop);
                            UpdateLineCut(viewToAdd.ViewRight);
                            UpdateLineCut(viewToAdd.ViewBottom);
                            UpdateLineCut(viewToAdd.ViewPlan);
                        }
                        transaction.Commit();
                        // Counted only after both commits, so a callout whose placing step failed
                        // is counted as a failure even though its views were created.
                        successNumber++;
                    }
                    catch (Exception ex)
                    {
                        // The check avoids calling RollBack when the exception came before Start
                        // or after a commit, when no transaction is open.
                        if (transaction.HasStarted())
                        {
                            transaction.RollBack();
                        }
                        errorNumber++;
                        string errorMessage;
                        // One known Revit message is replaced with a short text; every other
                        // failure logs the full exception text, stack included.
                        if (ex.Message.Contains("Pattern does not come into the crop region"))
                        {
                            errorMessage = "Patterns cannot be placed in this box!!!";
                        }
                        else
                        {
                            errorMessage = ex.ToString();
                        }
                        errorLog = errorLog + "\n" + errorNumber + ": " + errorMessage;
                    }
                }
            }

            // The report lists both counts and the numbered log, each entry on its own line; the
            // caption comes from AToolLanguage.GetString.
            System.Windows.Forms.MessageBox.Show("Number of elements created successfully: " + successNumber + "\n" + "Number of elements failed to create: " + errorNumber + "\n" + "Reason:" + "\n" + errorLog, AToolLanguage.GetString("2576"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Puts the view on the named sheet with its viewport centred on the sheet outline. A null
        /// view or a null or empty sheet name does nothing; other errors propagate to
        /// StartCreateViewCallout's catch and roll back the placing transaction.
        /// </summary>
        internal void PlaceViewOnSheet(View view, string sheetName)
        {
            if (view != null && !string.IsNullOrEmpty(sheetName))
            {
                if (!sheetName.Equals(""))
                {
                    if (view == null) return;

                    ViewSheet viewSheet = SheetUtils.GetSheetByFullName(Doc, sheetName);
                    BoundingBoxUV ss = viewSheet.Outline;
                    // Centre of the outline: with U from 0 to 2 and V from 0 to 1.5 the viewport
                    // is placed at (1, 0.75, 0).
                    double u = (ss.Max.U + ss.Min.U) / 2.0;
                    double v = (ss.Max.V + ss.Min.V) / 2.0;
                    XYZ pte = new XYZ(u, v, 0);

                    // Revit allows a non-schedule view on only one sheet, so placing the same view
                    // again throws here.
                    Viewport.Create(Doc, viewSheet.Id, view.Id, pte);
                }
            }
        }
        /// <summary>
        /// Sets the view's detail number to the given value only when none of the views placed on
        /// the sheet already carries that number. Any exception, such as a null sheet name or a
        /// parameter with no value string, is swallowed and the number is left as it was.
        /// </summary>
        internal void SetView(View view, string number, string sheetName)
        {
            if (view != null)
            {
                try
                {
                    if (!sheetName.Equals(""))
                    {
                        var sheet = SheetUtils.GetSheetByFullName(Doc, sheetName);
                        var viewsOfSheet = sheet.GetAllPlacedViews().Select(v => Doc.GetElement(v)).ToList();
                        if (viewsOfSheet.Any())
                        {
                            // The sheet's placed views include the one just placed, so the list is
                            // not empty after PlaceViewOnSheet succeeded; each view's
                            // VIEWPORT_DETAIL_NUMBER is compared as displayed text.
                            if (!viewsOfSheet.Exists(delegate (Element v) { return v.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsValueString().Equals(number); }))
                            {
                                view.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).Set(number);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Splits on ':' and returns the first part when isTop is true, otherwise the second. A
        /// value without a colon has only one part, so the false case throws
        /// IndexOutOfRangeException; a null value throws NullReferenceException.
        /// </summary>
        internal string GetTopBaseOffset(string topbase, bool isTop)
        {
            string[] strings = topbase.Split(':');
            if(isTop)
            {
                return strings[0];
            }
            else
            {
                return strings[1];
            }
        }
        /// <summary>
        /// Returns a bound line between the points, or null when they are less than 1 mm apart or
        /// Line.CreateBound throws, so callers get null instead of an exception for degenerate
        /// edges.
        /// </summary>
        private static Line TryCreateLine(XYZ pt1, XYZ pt2)
        {
            try
            {
                if(pt1.DistanceTo(pt2) < AUnitUtils.MmToFeet(1))
                {
                    return null;
                }
                return Line.CreateBound(pt1, pt2);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The section box spans the crop bounds horizontally and, vertically, the level's
        /// elevation plus the base and top millimetre offsets. Example: level at 0 ft with base "0"
        /// and top "3000" gives Z from 0 to MmToFeet(3000). A null ViewTemplate3dPlan makes the
        /// Equals below throw.
        /// </summary>
        internal View3D Create3DPlanView(Level viewLevel, ViewCalloutExtension viewCallout, double minX, double minY, double maxX, double maxY)
        {
            double topOffset = (viewLevel.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(viewCallout.TopOffset3dPlan)));
            double baseOffset = (viewLevel.Elevation) + (AUnitUtils.MmToFeet(Convert.ToDouble(viewCallout.BaseOffset3dPlan)));
            string viewTemplate3d = null;
            // An empty template name is turned into null before it reaches
            // ViewUtils.CreateNew3DView.
            if (!viewCallout.ViewTemplate3dPlan.Equals(""))
            {
                viewTemplate3d = viewCallout.ViewTemplate3dPlan;
            }
            View3D view3d = ViewUtils.CreateNew3DView(Doc, viewCallout.Name3dPlan, viewTemplate3d);
            BoundingBoxXYZ boxCrop = new BoundingBoxXYZ();
            boxCrop.Min = new XYZ(minX, minY, baseOffset);
            boxCrop.Max = new XYZ(maxX, maxY, topOffset);
            // The section box corners are taken as given; a Min above Max on any axis is not
            // reordered here.
            view3d.SetSectionBox(boxCrop);

            return view3d;
        }
        /// <summary>
        /// Id picks the side: "L", "R", "T" or "B" chooses that side's 3D name and template. Any
        /// other id leaves view3D null, and SetSectionBox then throws NullReferenceException.
        /// </summary>
        internal View3D Create3DView(string id, Level viewLevel, ViewCalloutExtension viewCallout, double minX, double minY, double maxX, double maxY, double baseOffset, double topOffset)
        {
            View3D view3D = null;
            if (id.Equals("L"))
            {
                view3D = ViewUtils.CreateNew3DView(Doc, viewCallout.Name3DLeftView, viewCallout.ViewTemplate3DLeftView);
            }
            else if (id.Equals("R"))
            {
                view3D = ViewUtils.CreateNew3DView(Doc, viewCallout.Name3DRightView, viewCallout.ViewTemplate3DRightView);
            }
            else if (id.Equals("T"))
            {
                view3D = ViewUtils.CreateNew3DView(Doc, viewCallout.Name3DTopView, viewCallout.ViewTemplate3DTopView);
            }
            else if (id.Equals("B"))
            {
                view3D = ViewUtils.CreateNew3DView(Doc, viewCallout.Name3DBottomView, viewCallout.ViewTemplate3DBottomView);
            }

            // Box corners use the last two arguments in declared order: baseOffset for the minimum
            // Z and topOffset for the maximum Z.
            BoundingBoxXYZ boxCrop = new BoundingBoxXYZ();
            boxCrop.Min = new XYZ(minX, minY, baseOffset);
            boxCrop.Max = new XYZ(maxX, maxY, topOffset);
            view3D.SetSectionBox(boxCrop);

            return view3D;
        }
        /// <summary>
        /// Finds the elevation view family type whose name equals the item's ViewFamilyType and
        /// creates a marker of that type at the picked point with an initial view scale of 25. With
        /// no matching type FirstOrDefault yields null and reading Id throws
        /// NullReferenceException.
        /// </summary>
        internal ElevationMarker CreateElevationMarker(ViewCalloutExtension viewCallout)
        {
            ViewFamilyType elevation_vft = new FilteredElementCollector(Doc)
                .OfClass(typeof(ViewFamilyType))
                .Cast<ViewFamilyType>()
                .Where(x => ViewFamily.Elevation == x.ViewFamily)
                .Where(x => x.Name.Equals(viewCallout.ViewFamilyType)).FirstOrDefault();

            ElevationMarker elevationMarker = ElevationMarker.CreateElevationMarker(Doc, elevation_vft.Id, viewCallout.PointElevation, 25);
            return elevationMarker;
        }
        /// <summary>
        /// Overrides how the view's crop box is drawn in that view: blue lines at weight 5 with the
        /// line pattern named "Aligning Line". A null view does nothing.
        /// </summary>
        internal void UpdateLineCut(View view)
        {
            if (view != null)
            {
                var cutPlanes = new FilteredElementCollector(Doc).OfClass(typeof(LinePatternElement));
                // The pattern is found by exact name and the first match is used; FirstOrDefault
                // yields null when no line pattern has that name.
                var lineType = cutPlanes.Cast<LinePatternElement>().Where(x => x.GetLinePattern().Name.Equals("Aligning Line")).Select(x => x.Id).FirstOrDefault();
                var cropViewId = ViewUtils.GetCropBox(view);

                OverrideGraphicSettings cropViewLinesSettings = new OverrideGraphicSettings();
                cropViewLinesSettings.SetProjectionLineColor(new Autodesk.Revit.DB.Color(0, 0, 255));
                cropViewLinesSettings.SetProjectionLineWeight(5);
                cropViewLinesSettings.SetProjectionLinePatternId(lineType);

                // The override is set on the crop box element returned by ViewUtils.GetCropBox, so
                // only that element's lines change in this view.
                view.SetElementOverrides(cropViewId, cropViewLinesSettings);
            }
        }
    }
}
