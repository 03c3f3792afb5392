/*
 * Defines a level list item whose selection cascades to nested child items, a holder of
 * section-box settings, and a Revit external command that screens the active view before opening
 * the section-box dialog. The command first validates a local license, then rejects view
 * templates, legends, schedules, drafting views, elevations, sections and sheets, each with an
 * error message box and a Cancelled result. For any other view it builds a SectionBoxViewModel
 * from the active UI document, shows SectionBoxWindow modally, records usage, and returns
 * Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Window = System.Windows.Window;
using View = Autodesk.Revit.DB.View;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Ads
{
    /// <summary>
    /// Selectable entry for a level, or a named group when built from a string, with child entries
    /// in LevelItems that follow its selection state.
    /// </summary>
    public class LevelExtension : ViewModelBase
    {
        private bool _isSelected;
        private string _name;
        public Level Level { get; set; }

        public ObservableCollection<LevelExtension> LevelItems { get; set; }
        public ElementId Id { get; set; }
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("\u004E\u0061\u006D\u0065"); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            // Assigning a value pushes it to every child, and each child's setter pushes it on to
            // its own children, so one assignment sets the whole subtree. Change notification
            // fires only after all descendants are updated.
            set
            {
                _isSelected = value;
                foreach (var levelView in LevelItems)
                {
                    levelView.IsSelected = value;
                }

                OnPropertyChanged("\u0049\u0073\u0053\u0065\u006C\u0065\u0063\u0074\u0065\u0064");
            }
        }

        /// <summary>
        /// The level must not be null, since its name and id are read straight away.
        /// </summary>
        public LevelExtension(Level level)
        {
            // LevelItems has to exist before IsSelected is assigned, because the IsSelected setter
            // walks this collection and would throw on null.
            LevelItems = new ObservableCollection<LevelExtension>();
            Level = level;
            Name = Level.Name;
            Id = Level.Id;
            IsSelected = true;
        }

        /// <summary>
        /// Group entry with only a name; Level and Id stay null, so callers must not rely on them
        /// for these items.
        /// </summary>
        public LevelExtension(string name)
        {
            LevelItems = new ObservableCollection<LevelExtension>();
            Name = name;
            IsSelected = true;
        }
    }
    /// <summary>
    /// Plain holder of one flag and ten string settings; it has no behavior of its own.
    /// </summary>
    class SettingSectionBox
    {
        public bool AllLevel { get; set; }
        public string TienTo { get; set; }
        public string HauTo { get; set; }
        public string Template { get; set; }
        public string Base { get; set; }
        public string Top { get; set; }
        public string ViewTemplate { get; set; }
        public string BaseConstrant { get; set; }
        public string BaseOffset { get; set; }
        public string TopConstrant { get; set; }
        public string TopOffset { get; set; }
    }


    [Transaction(TransactionMode.Manual)]
    public class SectionBoxCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Everything runs inside the AssemblyLoader scope, which is disposed on every return
            // path, including each early cancel below.
            using (new AssemblyLoader())
            {
                //License check
                if (!LicenseUtils.ValidateLocal(GetType().Name))
                {
                    return Result.Cancelled;
                }
                UIApplication uiapp = commandData.Application;
                UIDocument uidoc = uiapp.ActiveUIDocument;
                Application app = uiapp.Application;
                Document doc = uidoc.Document;
                View view = doc.ActiveView;
                // Each unsupported case shows an error box captioned through AToolLanguage and
                // returns Cancelled, so the dialog never opens for these views.
                if (view.IsTemplate == true)
                {
                    MessageBox.Show("\u004B\u0068\u00F4\u006E\u0067\u0020\u0068\u1ED7\u0020\u0074\u0072\u1EE3\u0020\u0076\u1EDB\u0069\u0020\u006D\u1EABu\u0020\u006E\u00E0\u0079\u0021", AToolLanguage.GetString("\u0041\u0027\u002D\u0054\u006F\u006F\u006C"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Result.Cancelled;
                }
                if (view.ViewType == ViewType.Legend)
                {
                    MessageBox.Show("\u004B\u0068\u00F4\u006E\u0067\u0020\u0068\u1ED7\u0020\u0074\u0072\u1EE3\u0020\u0076\u1EDB\u0069\u0020\u006C\u00E0\u0020\u0063\u0068\u0078\u0068\u0020\u006C\u0065\u0067\u0065\u006E\u0061", AToolLanguage.GetString("\u0041\u0027\u002D\u0054\u006F\u006F\u006C"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Result.Cancelled;
                }
                if (view.ViewType == ViewType.Schedule)
                {
                    MessageBox.Show("\u004B\u0068\u00F4\u006E\u0067\u0020\u0068\u1ED7\u0020\u0074\u0072\u1EE3\u0020\u0076\u1EDB\u0069\u0020\u006C\u00E0\u0020\u0062\u1EA3\u006E\u0067\u0020\u0074\u0688\u006F\u006E\u0067\u0020\u006B\u00ED\u0020\u004D\u00E0\u0020\u0062\u1EA3\u006E\u0067\u0020\u0076\u1EBD", AToolLanguage.GetString("\u0041\u0027\u002D\u0054\u006F\u006F\u006C"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Result.Cancelled;
                }
                if (view.ViewType == ViewType.DraftingView)
                {
                    MessageBox.Show("\u004B\u0068\u00F4\u006E\u0067\u0020\u0068\u1ED7\u0020\u0074\u0072\u1EE3\u0020\u0076\u1EDB\u0069\u0020\u006C\u00E0\u0020\u004D\u00E0\u0020\u0062\u1EA3\u006E\u0067\u0020\u0076\u1EBD\u0020\u0062\u1EA3\u006E\u0067\u0020\u0076\u1EBD\u0020\u0043\u0041\u0044", AToolLanguage.GetString("\u0041\u0027\u002D\u0054\u006F\u006F\u006C"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Result.Cancelled;
                }
                if (view.ViewType == ViewType.Elevation)
                {
                    MessageBox.Show("\u004B\u0068\u00F4\u006E\u0067\u0020\u0068\u1ED7\u0020\u0074\u0072\u1EE3\u0020\u0076\u1EDB\u0069\u0020\u006C\u00E0\u0020\u0063\u0068\u0069\u0020\u0074\u0069\u0065\u0074\u0020\u0079\u006C", AToolLanguage.GetString("\u0041\u0027\u002D\u0054\u006F\u006F\u006C"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Result.Cancelled;
                }
                if (view.ViewType == ViewType.Section)
                {
                    MessageBox.Show("\u004B\u0068\u00F4\u006E\u0067\u0020\u0068\u1ED7\u0020\u0074\u0072\u1EE3\u0020\u0076\u1EDB\u0069\u0020\u006C\u00E0\u0020\u0063\u0068\u0069\u0020\u0074\u0069\u0065\u0074\u0020\u0063\u0068\u1EE5\u0020\u0069\u0065", AToolLanguage.GetString("\u0041\u0027\u002D\u0054\u006F\u006F\u006C"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Result.Cancelled;
                }



                // A sheet is detected by comparing the active view's id with the id of every sheet
                // in the document, rather than by its view type.
                var viewSheets = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>();
                foreach (var v in viewSheets)
                {
                    if (view.Id == v.Id)
                    {
                        MessageBox.Show("\u004B\u0068\u00F4\u006E\u0067\u0020\u0068\u1ED7\u0020\u0074\u0072\u1EE3\u0020\u0076\u1EDB\u0069\u0020\u006C\u00E0\u0020\u747E\u0020\u56FE\u007E", AToolLanguage.GetString("\u0041\u0027\u002D\u0054\u006F\u006F\u006C"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return Result.Cancelled;
                    }
                }
                // The view model gets the whole UI document, not the checked view.
                var viewModel = new SectionBoxViewModel(uidoc );
                var window = new SectionBoxWindow(viewModel);
                // ShowDialog blocks until the window closes.
                window.ShowDialog();

                // Usage is recorded and Succeeded returned however the dialog was closed, since
                // its outcome is never inspected here.
                LicenseUtils.Usage(GetType().Name);
                return Result.Succeeded;
            }
        }
    }


}
