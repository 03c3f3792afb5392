/*
 * Builds one entry in a list of assembly views the user can choose to create. The constructor maps
 * a view-type key string to three defaults: a display name, a checked state, and the names of the
 * document's view templates that suit that kind of view. Each property setter raises a change
 * notification, so bound UI shows edits. ViewToAddSheetExtension reads the same key later to sort
 * the created view into one category flag.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace Ads
{
    public class AssemblyViewToCreateExtension : ViewModelBase
    {
        /// <summary>
        /// Key that picks the defaults in the constructor and that ViewToAddSheetExtension reads
        /// again. Every comparison against it is exact, ordinal and case-sensitive, so "Schedule"
        /// would not match "schedule".
        /// </summary>
        public string ViewType
        {
            get => _viewType;
            set
            {
                _viewType = value;
                OnPropertyChanged("ViewType");
            }
        }
        /// <summary>
        /// Template names offered for this view, starting with "&lt;None&gt;" when the key is
        /// recognized. It stays null for an unrecognized key because no branch assigns it. It is a
        /// plain auto-property, so replacing the list raises no change notification.
        /// </summary>
        public List<string> AllViewTemplates { get; set; }
        /// <summary>
        /// The chosen entry from AllViewTemplates. The constructor sets it to "&lt;None&gt;", and a
        /// later value is stored as given, with no check that it is in the list.
        /// </summary>
        public string SelectedViewTemplate
        {
            get => _selectedViewTemplate;
            set
            {
                _selectedViewTemplate = value;
                OnPropertyChanged("SelectedViewTemplate");
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Default checked state. The constructor sets it true only for the keys "mặt bằng sàn",
        /// "Phối cảnh tổng quan" and "viewType10".
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Each branch repeats four steps: set IsSelected and Name, filter the document's view
        /// templates by Revit ViewType, take their names, then prepend "&lt;None&gt;" and select
        /// it. A key that matches no branch leaves Name, AllViewTemplates and SelectedViewTemplate
        /// null and IsSelected false. A null viewType throws at the first Equals call. Example:
        /// viewType "backGround" gives Name "Mặt sau", unchecked, with "&lt;None&gt;" followed by
        /// every elevation template name.
        /// </summary>
        public AssemblyViewToCreateExtension(Document doc, string viewType)
        {
            ViewType = viewType;
            if (ViewType.Equals("mặt bằng sàn"))
            {
                IsSelected = true;
                Name = "3D";
                // The "mặt bằng sàn" key offers only templates whose ViewType is ThreeD.
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.ThreeD).Select(v => v.Name).ToList();
                // Prepending "<None>" keeps the list non-empty even when the document has no
                // matching templates, so First() below cannot throw and the default selection is
                // "<None>".
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("Phối cảnh tổng quan"))
            {
                IsSelected = true;
                Name = "Tổng quan";
                // Offers plan-like templates: floor, area, ceiling and engineering plans, plus
                // detail views.
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.FloorPlan || v.ViewType == Autodesk.Revit.DB.ViewType.AreaPlan || v.ViewType == Autodesk.Revit.DB.ViewType.CeilingPlan || v.ViewType == Autodesk.Revit.DB.ViewType.EngineeringPlan || v.ViewType == Autodesk.Revit.DB.ViewType.Detail).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("trắc diện ngang"))
            {
                IsSelected = false;
                Name = "Công";
                // This key and the section-style keys below share one filter (section, detail,
                // elevation). The order of the conditions differs between branches, but the result
                // order does not change, because Where keeps the templates' own order.
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Section || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Elevation).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("trắc diện dọc nhỏ"))
            {
                IsSelected = false;
                Name = "Nhỏ 1";
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Section || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Elevation).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("trắc diện dọc nhỏ 2"))
            {
                IsSelected = false;
                Name = "Nhỏ 2";
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Elevation || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Section).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("trắc diện lớn"))
            {
                IsSelected = false;
                Name = "Lớn";
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Elevation || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Section).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("trắc diện lớn 2"))
            {
                IsSelected = false;
                Name = "Lớn 2";
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Elevation || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Section).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("viewType8"))
            {
                IsSelected = false;
                Name = "View 8";
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Elevation || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Section).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("viewType9"))
            {
                IsSelected = false;
                Name = "View 9";
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Elevation || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Section).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("viewType10"))
            {
                IsSelected = true;
                Name = "View 10";
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Elevation || v.ViewType == Autodesk.Revit.DB.ViewType.Detail || v.ViewType == Autodesk.Revit.DB.ViewType.Section).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("backGround"))
            {
                IsSelected = false;
                Name = "Mặt sau";
                // Only elevation templates are offered for "backGround".
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Elevation).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("schedule"))
            {
                IsSelected = false;
                Name = "Schedule";
                // No ViewType filter here, so every view template in the document is listed,
                // whatever its kind.
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
            else if (ViewType.Equals("viewType13"))
            {
                IsSelected = false;
                Name = "View 13";
                // Only schedule templates are listed for this key.
                AllViewTemplates = ViewUtils.GetAllViewTemplates(doc).Where(v => v.ViewType == Autodesk.Revit.DB.ViewType.Schedule).Select(v => v.Name).ToList();
                AllViewTemplates.Insert(0, "<None>");
                SelectedViewTemplate = AllViewTemplates.First();
            }
        }

        private string _name;
        private bool _isSelected;
        private string _viewType;
        private string _selectedViewTemplate;


    }
}
