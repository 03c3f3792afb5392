/*
 * Holds the state of the copy-text dialog: a fixed list of nine categories, the chosen category,
 * the writable parameters found on that category's elements, two mode flags and SaiSo. The
 * constructor fills the category list and then either applies defaults or restores the last
 * choices from a JSON settings file. It calls LoadParameter only after the category is set, so the
 * parameter list matches that category. SaveSetting writes the current choices back to the same
 * file, so the next dialog opens with them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.NetworkInformation;
using Autodesk.Revit.Exceptions;
using System.Windows;

namespace Ads
{
    public class CopyTextViewModel : ViewModelBase
    {
        public Document Doc;
        public UIDocument UiDoc;

        public List<CategoryExtension> AllBuiltInCategories { get; set; }
        public CategoryExtension SelectedBuiltInCategory { get; set; }

        /// <summary>
        /// The setter raises a change notification, so a bound selector follows picks made by the
        /// constructor or by LoadParameter.
        /// </summary>
        private Parameter _selectedParametert;
        public Parameter SelectedParameter
        {
            get { return _selectedParametert; }
            set
            {
                _selectedParametert = value;
                OnPropertyChanged("SelectedParameter");
            }
        }



        public double SaiSo { get; set; }
        public List<Element> SelectedElements = new List<Element>();
        public List<TextNote> AllTextNote = new List<TextNote>();

        /// <summary>
        /// Tự động chọn tất cả các element trong đồ án
        /// </summary>
        public bool IsAuto { get; set; }

        /// <summary>
        /// Pick chọn các element trong đồ án
        /// </summary>
        public bool IsPick { get; set; }

        private double _percent;
        public double Percent
        {
            get { return _percent; }
            set
            {
                _percent = value;
                OnPropertyChanged("Percent");
            }
        }

        /// <summary>
        /// LoadParameter rebuilds this collection. It holds at most one parameter per definition
        /// name, sorted by name.
        /// </summary>
        public ObservableCollection<Parameter> AllParameters { get; set; } = new ObservableCollection<Parameter>();
        public SettingRepository<SettingCopyText> SettingRepository { get; set; }
        /// <summary>
        /// Both paths are static and computed once for the type. The file name repeats the folder's
        /// name with a .json extension.
        /// </summary>
        public static string FolderPath = Path.Combine(new AConstraint().SettingFolder, AConstants.TRANSACTION_NAME);
        public static string FilePath = Path.Combine(FolderPath, $"{AConstants.TRANSACTION_NAME}.json");
        public CopyTextViewModel(UIDocument uidoc)
        {
            Doc = uidoc.Document;
            UiDoc = uidoc;
            SettingRepository = new SettingRepository<SettingCopyText>();
            // The folder is created up front so that SaveSetting can later write the file there.
            DirUtils.EnsureDirectoryExists(FolderPath);
            AllBuiltInCategories = new List<CategoryExtension>();
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_MechanicalEquipment));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_DuctCurves));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_PipeCurves));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_DuctTerminal));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_Walls));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_Floors));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_Doors));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_Windows));
            AllBuiltInCategories.Add(new CategoryExtension(doc: Doc, builtInCategory: BuiltInCategory.OST_Rooms));
            // Any exception while reading settings or loading parameters is swallowed, and
            // properties already set are kept. The category list is filled before this block, so
            // it exists even then.
            try
            {
                if (!File.Exists(FilePath))
                {
                    // With no settings file, auto mode is on, the first category (mechanical
                    // equipment) is chosen and SaiSo starts at 0.
                    IsAuto = true;
                    SelectedBuiltInCategory = AllBuiltInCategories.FirstOrDefault();
                    LoadParameter();
                    SaiSo = 0;
                }
                else
                {
                    var setting = SettingRepository.GetSetting(FilePath);
                    IsAuto = setting.IsAuto;
                    IsPick = setting.IsPick;
                    SaiSo = setting.SaiSo;
                    // If the saved name matches none of the nine categories, this becomes null.
                    // LoadParameter then fails inside its own catch, the parameter list stays
                    // empty, and the selection ends up null.
                    SelectedBuiltInCategory = AllBuiltInCategories.FirstOrDefault(c => c.Name.Equals(setting.SelectedCategory));
                    LoadParameter();
                    // The saved parameter name is used only if it is non-empty and still among the
                    // loaded parameters. Otherwise the alphabetically first parameter is selected,
                    // or null when there are none.
                    if (!string.IsNullOrEmpty(setting.SelectedParameter) && AllParameters.Any(p => p.Definition.Name.Equals(setting.SelectedParameter)))
                    {
                        SelectedParameter = AllParameters.FirstOrDefault(p => p.Definition.Name.Equals(setting.SelectedParameter));
                    }
                    else
                    {
                        SelectedParameter = AllParameters.FirstOrDefault();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces AllParameters with the parameters of SelectedBuiltInCategory's elements and
        /// selects the first one. A failure before the collection is replaced, such as a null
        /// category, leaves the previous list in place.
        /// </summary>
        internal void LoadParameter()
        {
            try
            {
                // Element types and elements without a category are excluded, so only placed
                // instances are scanned.
                var allElements = new FilteredElementCollector(Doc).OfCategory(SelectedBuiltInCategory.BuiltInCategory).WhereElementIsNotElementType().Where(e => e.Category != null).ToList();
                allElements = allElements.Distinct(new EqualityComparerCategory()).ToList();
                AllParameters = new ObservableCollection<Parameter>();
                foreach (Element elem in allElements)
                {
                    foreach (Parameter parameter in elem.GetElementParameters())
                    {
                        // A parameter is kept only if no earlier one has its name, it is writable,
                        // and it stores an integer or a string. For example, if one element
                        // carries a read-only parameter named A and a later element a writable A,
                        // the later one is added because the name check still passes.
                        if (!AllParameters.Any(p => p.Definition.Name.Equals(parameter.Definition.Name)))
                        {
                            if (!parameter.IsReadOnly)
                            {
                                if (parameter.StorageType == StorageType.Integer || parameter.StorageType == StorageType.String)
                                {
                                    AllParameters.Add(parameter);
                                }
                            }
                        }
                    }
                }
                // Sorting happens after collection, and the first entry becomes the selection; an
                // empty list gives null.
                AllParameters = new ObservableCollection<Parameter>(AllParameters.OrderBy(p => p.Definition.Name));
                SelectedParameter = AllParameters.FirstOrDefault();
                OnPropertyChanged("SelectedParameter");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Copies the five choices into a SettingCopyText and writes it to FilePath. If no category
        /// or parameter is selected, reading its name throws, the exception is swallowed, and
        /// nothing is written.
        /// </summary>
        internal void SaveSetting ()
        {
            try
            {
                SettingCopyText setting = new SettingCopyText();
                setting.IsAuto = IsAuto;
                setting.IsPick = IsPick;
                setting.SelectedCategory = SelectedBuiltInCategory.Name;
                setting.SelectedParameter = SelectedParameter.Definition.Name;
                setting.SaiSo = this.SaiSo;
                SettingRepository.SaveSetting(setting, FilePath);
            }
            catch
            {
            }
        }
    }
}
