/*
 * Numbers Revit elements one pick at a time and also defines a command that opens a grid and level
 * dimensioning window. ReOrderViewModel is built from a command's data and the first selected
 * element, chooses a default target parameter and shows ReOrderWindow. The window's OK button
 * checks the start value and step, then raises an external event. ReOrderHandler then runs inside
 * Revit's API context, where the user picks elements in a loop and each one gets Prefix + StartNum
 * + Suffix before StartNum moves on by Step. The handler and the window share all of this state
 * through the one view model instance.
 */
#region

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using System.Text.RegularExpressions;
using System.Windows.Documents.DocumentStructures;
using static System.Net.Mime.MediaTypeNames;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Window = System.Windows.Window;

#endregion

namespace Ads
{
    public class ReOrderHandler : IExternalEventHandler
    {
        /// <summary>
        /// Must be assigned before the external event is raised, because Execute reads every
        /// setting and the document from it; the view model constructor wires it right after
        /// creating the event.
        /// </summary>
        public ReOrderViewModel ViewModel;

        /// <summary>
        /// Runs when ExEvent is raised. One Transaction object is reused: each successful pick
        /// starts it, writes the value, advances StartNum and commits it, so each numbered element
        /// is its own undo step. While the loop runs, the window is disabled and dimmed to half
        /// opacity, and both exit paths restore it.
        /// </summary>
        public void Execute(UIApplication app)
        {
            try
            {
                Transaction transaction = new Transaction(ViewModel.Doc);
                FailureHandlingOptions failOpt = transaction.GetFailureHandlingOptions();
                // Warnings raised while committing go through DeleteWarningSuperTB, so a committed
                // rename is not stopped by a warning dialog.
                failOpt.SetFailuresPreprocessor(new DeleteWarningSuperTB());
                transaction.SetFailureHandlingOptions(failOpt);
                ViewModel.IsEnable = false;
                ViewModel.Opacity = 0.5;

                while (true)
                {
                    // The Escape state is polled before each pick, which gives a second way out
                    // besides cancelling PickObject.
                    if (Keyboard.IsKeyDown(Key.Escape))
                    {
                        ViewModel.IsEnable = true;
                        ViewModel.Opacity = 1.0;
                        break;
                    }

                    try
                    {
                        Reference pickedRef = ViewModel.UiDoc.Selection.PickObject(ObjectType.Element, new ReOrderSelectionFilter(ViewModel.CategoryName), "Yêu cầu chọn: " + ViewModel.CategoryName + " (Ấn phím Enter để thoát)");
                        Element element = ViewModel.Doc.GetElement(pickedRef);
                        transaction.Start("Đánh số thứ tự tự động");
                        // The value is built before StartNum advances. For example, Prefix "P-",
                        // StartNum "05" and Suffix "" give "P-05".
                        string value = ViewModel.Prefix + ViewModel.StartNum + ViewModel.Suffix;
                      
                        // A text note has its text replaced directly, with no duplicate check;
                        // every other element goes through the selected parameter.
                        if (element is TextNote)
                        {
                            if (element is TextNote textNote)
                            {
                                textNote.Text = value;
                            }
                        }
                        else
                        {
                            // Other elements already holding the value about to be written are
                            // renamed first. The target parameter is then found by Id on the
                            // picked element.
                            SetDuplicateParameters(element, transaction);
                            ParameterUtils.SetValue(ParameterUtils.GetElementParameters(element, true).FirstOrDefault(p => p.Id.Equals(ViewModel.SelectedParameter.Id)), value);
                        }

                        // StartNum advances only after a successful write, so a pick that throws
                        // before this point keeps the same value for the next pick.
                        if (ViewModel.IsText)
                        {
                            ViewModel.StartNum = GetNewText().ToString();
                        }
                        else if (ViewModel.IsNumber)
                        {
                            ViewModel.StartNum = GetNewNumber();
                        }

                        transaction.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        ViewModel.IsEnable = true;
                        ViewModel.Opacity = 1.0;
                        break;
                    }
                    catch
                    {
                        // On any other failure, a started transaction is committed so that Start
                        // can be called again on the next pass.
                        if (transaction.HasStarted())
                        {
                            transaction.Commit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Xuất hiện lỗi trong quá trình thực hiện !\n" + ex.ToString(), "Thông báo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
          
        }
        
        public string GetName()
        {
            return "Đánh số thứ tự";
        }
        
        #region Methods

        /// <summary>
        /// Gathers elements of the picked element's category, excluding the picked element itself.
        /// View Titles are searched only in the active view; every other category is searched in
        /// the whole document. Matching is by the parameter's definition name, not its Id, so
        /// same-named parameters on other elements are compared. Each element whose value equals
        /// the new value is then given "AT" followed by a random number from 10 to 98. A failure on
        /// any one element skips just that element.
        /// </summary>
        internal void SetDuplicateParameters(Element element, Transaction trans)
        {
            List<Element> elements = new List<Element>();
            ElementCategoryFilter filter = new ElementCategoryFilter(element.Category.Id);
            List<Element> collectors = new List<Element>();
            if (element.Category.Name.Equals("View Titles"))
            {
                collectors = new FilteredElementCollector(ViewModel.Doc, ViewModel.Doc.ActiveView.Id).WhereElementIsNotElementType().WherePasses(filter).Where(e => !e.Id.Equals(element.Id)).ToList();
            }
            else
            {
                collectors = new FilteredElementCollector(ViewModel.Doc).WhereElementIsNotElementType().WherePasses(filter).Where(e => !e.Id.Equals(element.Id)).ToList();
            }

            foreach (Element item in collectors)
            {
                try
                {
                    string value = ParameterUtils.GetValue(ParameterUtils.GetElementParameters(item, true).FirstOrDefault(p => p.Definition.Name.Equals(ViewModel.SelectedParameter.Definition.Name)), false);
                    string newValue = ViewModel.Prefix + ViewModel.StartNum + ViewModel.Suffix;
                    if (value.Equals(newValue))
                    {
                        elements.Add(item);
                    }
                }
                catch { }
            }

            // Nothing to rename, so the method returns without writing.
            if (elements.Count <= 0)
            {
                return;
            }

            foreach (Element item in elements)
            {
                try
                {
                    Random rd = new Random();
                    string valueTemp = "AT" + rd.Next(10, 99);
                    if (!item.Id.Equals(element.Id))
                    {
                        ParameterUtils.SetValue(item.LookupParameter(ViewModel.SelectedParameter.Definition.Name), valueTemp);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Only the first character of StartNum is used and moved forward by Step. For example, "a"
        /// with step 2 gives 'c', and "ab" with step 1 gives 'b'. A first character of 'z' or 'Z'
        /// wraps to 'a' or 'A' whatever the step is.
        /// </summary>
        internal char GetNewText()
        {
            char chrNum = ViewModel.StartNum.ToCharArray().First();
            if (chrNum == 'z') return 'a';
            if (chrNum == 'Z') return 'A';
            return (char)(chrNum + GetStep());
        }

        /// <summary>
        /// Keeps one leading zero for single-digit results when StartNum starts with '0'. For
        /// example, "05" with step 1 gives 6, which becomes "06"; "09" with step 1 gives 10, which
        /// becomes "10"; "3" with step 1 gives "2"... no, "3" with step 1 gives "4". A value that
        /// fails to parse counts as 0.
        /// </summary>
        internal string GetNewNumber()
        {
            int.TryParse(ViewModel.StartNum, out var number);
            number += GetStep();
            if (number < 10 && ViewModel.StartNum[0].Equals('0'))
            {
                return "0" + number;
            }
            return number.ToString();
        }

        /// <summary>
        /// Step is checked as an integer in GetNewParameter before the event is raised, so this
        /// conversion normally succeeds; a null string converts to 0.
        /// </summary>
        internal int GetStep()
        {
            return Convert.ToInt32(ViewModel.Step);
        }

        #endregion
    }

    /// <summary>
    /// Holds the numbering settings bound to ReOrderWindow, plus the document handles the handler
    /// uses. Each property setter raises a change notification so the bound controls update,
    /// including when the handler changes StartNum after each pick.
    /// </summary>
    public class ReOrderViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;
        /// <summary>
        /// Created in the constructor, which runs inside an external command, the context Revit
        /// requires for ExternalEvent.Create.
        /// </summary>
        protected internal ExternalEvent ExEvent;
        private string _categoryName;
        private Parameter _selectedParameter;
        private bool _isText;
        private bool _isNumber;
        private string _prefix;
        private string _suffix;
        private string _startNum;
        private string _step;
        private bool _isEnable;
        private string _color;
        private double _opacity;

        public string CategoryName
        {
            get => _categoryName;
            set
            {
                _categoryName = value;
                OnPropertyChanged("CategoryName");
            }
        }
        public Parameter SelectedParameter
        {
            get => _selectedParameter;
            set
            {
                _selectedParameter = value;
                OnPropertyChanged("SelectedParameter");
            }
        }
        /// <summary>
        /// Replaced wholesale in SetCurrentElement, which then raises the change for it by hand
        /// because this auto-property has no notifying setter.
        /// </summary>
        public ObservableCollection<Autodesk.Revit.DB.Parameter> AllParameters { get; set; } = new ObservableCollection<Parameter>();

        public bool IsText
        {
            get => _isText;
            set
            {
                _isText = value;
                OnPropertyChanged("IsText");
            }
        }

        public bool IsNumber
        {
            get => _isNumber;
            set
            {
                _isNumber = value;
                OnPropertyChanged("IsNumber");
            }
        }

        public string Prefix
        {
            get => _prefix;
            set
            {
                _prefix = value;
                OnPropertyChanged("Prefix");
            }
        }

        public string Suffix
        {
            get => _suffix;
            set
            {
                _suffix = value;
                OnPropertyChanged("Suffix");
            }
        }

        public string StartNum
        {
            get => _startNum;
            set
            {
                _startNum = value;
                OnPropertyChanged("StartNum");
            }
        }

        public string Step
        {
            get => _step;
            set
            {
                _step = value;
                OnPropertyChanged("Step");
            }
        }

        public bool IsEnable
        {
            get => _isEnable;
            set
            {
                _isEnable = value;
                OnPropertyChanged("IsEnable");
            }
        }
        public double Opacity
        {
            get => _opacity;
            set
            {
                _opacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        /// <summary>
        /// elementIds must hold at least one id, since only its first element seeds the category
        /// and parameter list. The event, the handler link and the document handles are all set
        /// before the window opens.
        /// </summary>
        public ReOrderViewModel(ExternalCommandData commandData, List<ElementId> elementIds)
        {
            DialogHost dialogHost = new DialogHost();
            bool isOpen = dialogHost.IsOpen;
            ReOrderHandler eventHandler = new ReOrderHandler();
            this.ExEvent = ExternalEvent.Create(eventHandler);
            eventHandler.ViewModel = this;

            UIApplication uiapp = commandData.Application;
            this.UiDoc = uiapp.ActiveUIDocument;
            this.Doc = UiDoc.Document;

            Element element = Doc.GetElement(elementIds.First());
            SetCurrentElement(element);
            ShowWindow(commandData);
        }

        /// <summary>
        /// If any running process has a main window with this exact title, that window is brought
        /// to the front and no new window is created. Otherwise a non-modal window opens, so the
        /// command returns while the window stays open.
        /// </summary>
        internal void ShowWindow(ExternalCommandData commandData)
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                if (p.MainWindowTitle.Equals("ATool 2025 - ĐÁNH SỐ THỨ TỰ"))
                {
                    WindowHelperUtils.BringProcessToFront("ATool 2025 - ĐÁNH SỐ THỨ TỰ");
                    return;
                }
            }
            var window = new ReOrderWindow(this);
            window.Show();
        }

        /// <summary>
        /// Re-enables the UI and loads the element's category name and parameters from
        /// ElementSelectExtension. It then picks a default parameter by comparing the category name
        /// against Revit type names, for example "Number" for an Area and "Type Mark" for walls and
        /// family instances. Text notes clear the list because Execute writes their text directly.
        /// The fallback uses First, which throws on an empty list. Any exception is swallowed, in
        /// which case IsNumber is not set to true.
        /// </summary>
        internal void SetCurrentElement(Element element)
        {
            try
            {
                IsEnable = true;
                Opacity = 1.0;

                ElementSelectExtension elementSelectExtension = new ElementSelectExtension(element);
                CategoryName = elementSelectExtension.CategoryName;
                AllParameters = elementSelectExtension.AllParameter;
                OnPropertyChanged("AllParameters");

                if (CategoryName.Equals("Autodesk.Revit.DB.Room"))
                {
                    SelectedParameter = AllParameters.FirstOrDefault(p => p.Definition.Name.Equals("Name"));
                }
                else if (CategoryName.Equals("Autodesk.Revit.DB.Area"))
                {
                    SelectedParameter = AllParameters.FirstOrDefault(p => p.Definition.Name.Equals("Number"));
                }
                else if (CategoryName.Equals("Autodesk.Revit.DB.Floor") || CategoryName.Equals("Autodesk.Revit.DB.Wall") || CategoryName.Equals("Autodesk.Revit.DB.Ceiling") || CategoryName.Equals("CATEGORY_PLACEHOLDER"))
                {
                    SelectedParameter = AllParameters.FirstOrDefault(p => p.Definition.Name.Equals("Type Mark"));
                }
                else if (CategoryName.Equals("Autodesk.Revit.DB.FamilyInstance") || CategoryName.Equals("Autodesk.Revit.DB.FabricationPart"))
                {
                    SelectedParameter = AllParameters.FirstOrDefault(p => p.Definition.Name.Equals("Type Mark"));
                }
                else if (CategoryName.Equals("Autodesk.Revit.DB.View"))
                {
                    SelectedParameter = AllParameters.FirstOrDefault(p => p.Definition.Name.Equals("Detail Number"));
                }
                else if (CategoryName.Equals("Autodesk.Revit.DB.TextNote"))
                {
                    AllParameters.Clear();
                }
                else
                {
                    SelectedParameter = AllParameters.First();
                }

                IsNumber = true;
            }
            catch { }
        }

        /// <summary>
        /// Number mode needs StartNum to parse as an integer. Text mode needs at least one letter
        /// anywhere in it. Step must always parse as an integer, and only then is the event raised;
        /// each failed check shows an error and raises nothing.
        /// </summary>
        internal void GetNewParameter()
        {
            bool check;
            if (IsNumber)
            {
                check = int.TryParse(StartNum, out _);
                if (!check)
                {
                    System.Windows.Forms.MessageBox.Show("Không thể chuyển đổi sang con số!!!\nVui lòng kiểm tra lại !", "Thông báo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                bool regex = Regex.IsMatch(StartNum, "[a-zA-Z]");
                if (!regex)
                {
                    System.Windows.Forms.MessageBox.Show("Giá trị bắt đầu phải là chữ cái!!!\nVui lòng kiểm tra lại !", "Thông báo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
            }

            check = int.TryParse(Step, out _);
            if (!check)
            {
                System.Windows.Forms.MessageBox.Show("Không thể chuyển đổi sang con số!!!\nVui lòng kiểm tra lại !", "Thông báo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else ExEvent.Raise();
        }

        /// <summary>
        /// Lets the user pick any element, with no filter, to switch the category and parameter.
        /// Cancelling the pick is swallowed, which leaves the current settings as they are.
        /// </summary>
        internal void GetNewPickedElement()
        {
            try
            {
                Reference reference = UiDoc.Selection.PickObject(ObjectType.Element, "Nhấn nút định dạng và chọn đối tượng tương ứng!!!");
                Element refElement = Doc.GetElement(reference);
                SetCurrentElement(refElement);
            }
            catch { }
        }
    }

    public partial class ReOrderWindow : Window
    {
        #region Fields

        private ReOrderViewModel _viewModel;
        private readonly AConstraint _aConstraint = new AConstraint(null);
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The view model becomes the DataContext, so the controls bind straight to its properties.
        /// </summary>
        public ReOrderWindow(ReOrderViewModel viewModel)
        {
            this.InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);

            this._viewModel = viewModel;
            this.DataContext = viewModel;
            this.Icon = _aConstraint.IconWindow;
            this.Title = AToolLanguage.GetString("ATOOL2025");
        }

        private void ReOrder_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                try
                {
                    // Setting DialogResult throws InvalidOperationException when the window was
                    // opened with Show rather than ShowDialog, as ShowWindow does; the exception
                    // is ignored and Close still runs.
                    this.DialogResult = true;
                }
                catch (InvalidOperationException) { }
                this.Close();
            }
        }

        #endregion
        #region Methods

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Validates the inputs and, if they pass, starts the pick loop through the external
            // event.
            _viewModel.GetNewParameter();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Re-targets the tool to a newly picked element.
            this._viewModel.GetNewPickedElement();
        }

        #endregion
    }

    /// <summary>
    /// DIM_GRIDS
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DimGridLevelCmd : IExternalCommand
    {
        /// <summary>
        /// Returns Cancelled without opening the window when the local license check fails.
        /// ShowDialog blocks until the window closes, so SetLocalCRC runs only afterwards, and the
        /// AssemblyLoader is disposed when the method returns.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (var assemblyLoader = new AssemblyLoader())
            {
                if (!LicenseUtils.CheckLocalCRC(GetType().Name))
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                UIApplication uiapp = commandData.Application;
                UIDocument uiDoc = uiapp.ActiveUIDocument;

                var vm = new DimGridLevelViewModel(uiDoc);
                var window = new DimGridLevelWindow(vm);
                window.ShowDialog();

                LicenseUtils.SetLocalCRC(GetType().Name);
                return Autodesk.Revit.UI.Result.Succeeded;
            }
        }
    }
}
