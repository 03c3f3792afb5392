using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class OverrideCropViewCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

#if RELEASE2024 || RELEASE2025 || RELEASE2026
            using (new AssemblyLoader())
            {
#endif
                if (!LicenseUtils.CheckLicenses(GetType().Name))
                {
                    return Result.Cancelled;
                }

                UIApplication uiApp = commandData.Application;
                UIDocument uiDoc = uiApp.ActiveUIDocument;
                OverrideCropViewViewModel viewModel = new OverrideCropViewViewModel(uiDoc);
                OverrideCropViewWindow uiSetting = new OverrideCropViewWindow(viewModel);
                uiSetting.ShowDialog();

                LicenseUtils.RunCommand(GetType().Name);

                return Result.Succeeded;
#if RELEASE2024 || RELEASE2025 || RELEASE2026
            }
#endif
        }
    }

    public class OverrideCropViewViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;

        private bool _isEntireProject;
        private bool _isCurrentSelection;
        private string _searchView = "";
        private List<string> _allLine;
        private string _contentColor;
        private Color _color;
        private string _contentColorText;
        private string _percent;
        private bool _isActiveView;
        private bool _isPickViewport;
        private string _forgeroundColor;
        private string _topMost;
        public bool IsEntireProject
        {
            get => _isEntireProject;
            set
            {
                _isEntireProject = value;
                SelectedViewChanged();
            }
        }
        public bool IsActiveView
        {
            get => _isActiveView;
            set
            {
                _isActiveView = value;
                SelectedViewChanged();
            }
        }
        public bool IsPickViewport
        {
            get => _isPickViewport;
            set
            {
                _isPickViewport = value;
                SelectedViewChanged();
            }
        }
        public bool IsCurrentSelection
        {
            get => _isCurrentSelection;
            set
            {
                _isCurrentSelection = value;
                SelectedViewChanged();
            }
        }
        public string SearchView
        {
            get => _searchView;
            set
            {
                _searchView = value;
                OnPropertyChanged($"AllViewsExtension");
            }
        }
        public List<string> ListPattern
        {
            get => _allLine;
            set
            {
                _allLine = value;
                OnPropertyChanged("ListPattern");
            }
        }
        public bool Halftone { get; set; }
        public Color Color
        {
            get => _color;
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }
        public string ContentColor
        {
            get => _contentColor;
            set
            {
                _contentColor = value;
                OnPropertyChanged("ContentColor");
            }
        }
        public string ContentColorText
        {
            get => _contentColorText;
            set
            {
                _contentColorText = value;
                OnPropertyChanged(nameof(ContentColorText));
            }
        }
        public string ForgeroundColor
        {
            get => _forgeroundColor;
            set
            {
                _forgeroundColor = value;
                OnPropertyChanged(nameof(ForgeroundColor));
            }
        }

        public string Percent
        {
            get => _percent;
            set
            {
                _percent = value;
                OnPropertyChanged(nameof(Percent));
            }
        }
        public string TopMost
        {
            get => _topMost;
            set
            {
                _topMost = value;
                OnPropertyChanged(nameof(TopMost));
            }
        }
        public string SelectedPattern { get; set; }
        public ElementId PatternToOverride { get; set; }
        public ObservableCollection<ViewExtensionRnv> AllViewsExtension { get; set; } = new ObservableCollection<ViewExtensionRnv>();
        public List<ViewExtensionRnv> SelectedViewsExtension { get; set; } = new List<ViewExtensionRnv>();
        public List<View> SelectedViews = new List<View>();
        public List<View> AllViewToOverride { get; set; }
        public ObservableCollection<ViewExtensionRnv> AllViewsToRename { get; set; } = new ObservableCollection<ViewExtensionRnv>();

        public List<int> ListWeight { get; set; }
        public int Weight { get; set; }
        internal AConstraint Constraint = new AConstraint();
        public OverrideCropViewViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = UiDoc.Document;
            if (UiDoc.Selection.GetElementIds().Count > 0)
            {
                SelectedViews = new FilteredElementCollector(Doc, UiDoc.Selection.GetElementIds())
                                                .OfClass(typeof(View))
                                                .Cast<View>().ToList();
            }
            if (!SelectedViews.Any())
            {
                IsEntireProject = true;
                foreach (ViewExtensionRnv viewExtension in AllViewsExtension)
                {
                    viewExtension.IsSelected = false;
                }
            }
            else
            {
                IsCurrentSelection = true;
                foreach (ViewExtensionRnv viewExtension in AllViewsExtension)
                {
                    viewExtension.IsSelected = true;
                }
            }
            GetLinePatterns();
            GetSettingOverride();
        }
        internal void SelectedViewChanged()
        {
            ViewExtensionRnv viewTypeGroup = new ViewExtensionRnv("All Views");
            List<ViewType> viewTypes = ViewUtilsRnv.GetAllViewsTypeRnv(Doc, IsCurrentSelection, SelectedViews);
            foreach (ViewType viewType in viewTypes)
            {
                viewTypeGroup.ViewItems.Add(new ViewExtensionRnv(viewType));
            }
            foreach (ViewExtensionRnv viewExtension in viewTypeGroup.ViewItems)
            {
                List<View> allUserViews = ViewUtilsRnv.GetAllViewsWithViewTypeRnv(Doc, viewExtension.ViewType, IsCurrentSelection, SelectedViews);
                foreach (View view in allUserViews)
                {
                    ViewExtensionRnv viewItem = new ViewExtensionRnv(view);
                    if (string.IsNullOrEmpty(SearchView) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name))
                    {
                        viewExtension.ViewItems.Add(viewItem);
                    }
                    else if (view.Name.IndexOf(SearchView, StringComparison.OrdinalIgnoreCase) >= 0 && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name))
                    {
                        viewExtension.ViewItems.Add(viewItem);
                    }
                    else if (view.Name.Contains(SearchView.ToLower()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name))
                    {
                        viewExtension.ViewItems.Add(viewItem);
                    }
                    else if (view.Name.Contains(SearchView.ToLowerInvariant()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name))
                    {
                        viewExtension.ViewItems.Add(viewItem);
                    }
                    else if (view.Name.Contains(SearchView.ToUpper()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name))
                    {
                        viewExtension.ViewItems.Add(viewItem);
                    }
                    else if (view.Name.Contains(SearchView.ToUpperInvariant()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name))
                    {
                        viewExtension.ViewItems.Add(viewItem);
                    }
                }
            }
            List<ViewExtensionRnv> viewDupli = new List<ViewExtensionRnv>(viewTypeGroup.ViewItems);
            foreach (ViewExtensionRnv v in viewDupli)
            {
                if (!v.ViewItems.Any())
                    viewTypeGroup.ViewItems.Remove(v);
            }

            SelectedViewsExtension = new List<ViewExtensionRnv>();
            AllViewsExtension = new ObservableCollection<ViewExtensionRnv>();
            AllViewsExtension.Add(viewTypeGroup);
            OnPropertyChanged("AllViewsExtension");
        }
        internal void GetLinePatterns()
        {
            Halftone = false;
            FilteredElementCollector lPComplete = new FilteredElementCollector(Doc)
                                                              .OfClass(typeof(LinePatternElement));
            List<ElementId> elemIds = lPComplete.Cast<LinePatternElement>().Select(x => x.Id).ToList();

            ListPattern = new List<string>();
            foreach (ElementId elemid in elemIds)
            {
                ListPattern.Add(Doc.GetElement(elemid).Name);
            }

            ListPattern.Sort(delegate (string l1, string l2) { return string.Compare(l1, l2, StringComparison.Ordinal); });
            if (ListPattern.Exists(l => l.Contains("Aligning Line 1/8")))
            {
                SelectedPattern = ListPattern.FirstOrDefault(l => l.Contains("Aligning Line 1/8"));
            }
            else
            {
                SelectedPattern = ListPattern[0];
            }

            int n = 1;
            ListWeight = new List<int>();
            for (n = 1; n < 17; n++)
            {
                ListWeight.Add(n);
            }

            Weight = ListWeight[2];

            Color = new Color(0, 0, 255);

            ContentColor = $"#{Color.Red:X2}{Color.Green:X2}{Color.Blue:X2}";
            ContentColorText = $"{Color.Red}-{Color.Green}-{Color.Blue}";

        }
        internal void GetSettingPath()
        {
            string settingFolder = Path.Combine(Constraint.SettingFolder, "Default");
            DirUtils.CreateDirectory(settingFolder);
            string settingPath = Path.Combine(settingFolder, "SettingOverrideLNW.ini");
            SettingRepository<OverrideSetting> optionRepo = new SettingRepository<OverrideSetting>();
            OverrideSetting systemOption = new OverrideSetting();
            systemOption.AllViews = IsEntireProject;
            systemOption.CurentView = IsActiveView;
            systemOption.SelectedViews = IsCurrentSelection;
            systemOption.PickViews = IsPickViewport;
            systemOption.SelectedPattern = SelectedPattern;
            systemOption.Color = Color;
            systemOption.Weight = Weight;
            systemOption.Halftone = Halftone;
            optionRepo.SaveSetting(systemOption, settingPath);
        }
        internal void GetSettingOverride()
        {
            string settingFolder = Path.Combine(Constraint.SettingFolder, "Default");
            DirUtils.CreateDirectory(settingFolder);
            string settingPath = Path.Combine(settingFolder, "SettingOverrideLNW.ini");
            try
            {
                if (File.Exists(settingPath))
                {
                    SettingRepository<OverrideSetting> optionRepo = new SettingRepository<OverrideSetting>();
                    OverrideSetting systemOption = optionRepo.GetSetting(settingPath);
                    IsEntireProject = systemOption.AllViews;
                    IsActiveView = systemOption.CurentView;
                    IsCurrentSelection = systemOption.SelectedViews;
                    IsPickViewport = systemOption.PickViews;
                    if (!string.IsNullOrEmpty(systemOption.SelectedPattern) && ListPattern.Exists(p => p.Equals(systemOption.SelectedPattern)))
                    {
                        SelectedPattern = systemOption.SelectedPattern;
                    }
                    else
                    {
                        SelectedPattern = ListPattern.FirstOrDefault();
                    }
                    if (systemOption.Color != null)
                    {
                        Color = systemOption.Color;
                    }
                    else
                    {
                        Color = new Color(0, 0, 255);
                    }
                    byte r = Color.Red;
                    byte g = Color.Green;
                    byte b = Color.Blue;

                    ContentColor = $"#{r:X2}{g:X2}{b:X2}";
                    var total = (r + g + b) / 3;
                    if (total > 210)
                    {
                        ForgeroundColor = "#898F92";
                    }
                    else
                    {
                        ForgeroundColor = "#C2C7CA";
                    }
                    ContentColorText = $"{r}-{g}-{b}";
                    Weight = systemOption.Weight;
                    Halftone = systemOption.Halftone;
                }
                GetSettingPath();
            }
            catch (Exception) { }
        }
    }
}
