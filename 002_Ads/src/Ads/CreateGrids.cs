/*
 * Defines two bindable row types for the X and Y grid lists, and the external command that opens
 * the grid dialog. Each row holds a grid name and a spacing, which the grid view model converts
 * from millimetres to feet. The command stops early if the license check fails. Otherwise it opens
 * the dialog inside one transaction group, so every transaction committed while the dialog is open
 * is grouped, and it records the run after the group commits.
 */
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>
    /// One row of the X-direction list: Name becomes the grid's name and Space is its offset from
    /// the previous X grid. The setters raise change notification so that edits in the dialog reach
    /// the bound view.
    /// </summary>
    public class XExtension : ViewModelBase
    {
        private string _name;
        public string Name 
        { 
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private double _space;
        public double Space 
        { 
            get => _space;
            set
            {
                _space = value;
                OnPropertyChanged("Space");
            }
        }

        /// <summary>
        /// Assigns through the properties, so notification fires on construction too.
        /// </summary>
        public XExtension(string name, double space)
        {
            Name = name;
            Space = space;
        }
    }
    /// <summary>
    /// Same shape as XExtension, used for the Y-direction list.
    /// </summary>
    public class YExtension : ViewModelBase
    {
        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private double _space;
        public double Space
        {
            get => _space;
            set
            {
                _space = value;
                OnPropertyChanged("Space");
            }
        }

        public YExtension(string name, double space)
        {
            Name = name;
            Space = space;
        }
    }

    [TransactionAttribute(TransactionMode.Manual)]
    public class CreateGridsCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (new AssemblyLoader())
            {
                // Returns Cancelled before reading the document when the license check fails, so
                // NumberCommandRun is not reached.
                if (!LicenseUtils.CheckRun(this.GetType().Name))
                {
                    return Result.Cancelled;
                }
                // begin transaction
                UIApplication uiApp = commandData.Application;
                UIDocument uiDoc = uiApp.ActiveUIDocument;
                Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
                Document doc = uiDoc.Document;
                using (TransactionGroup transactionGroup = new TransactionGroup(doc))
                {
                    transactionGroup.Start("Create Grids");
                    CreateGridsViewModel viewModel = new CreateGridsViewModel(uiDoc);
                    CreateGridsWindow createGridsWindow = new CreateGridsWindow(viewModel);
                    // ShowDialog blocks until the window closes. The group is then committed
                    // however the dialog was closed.
                    createGridsWindow.ShowDialog();
                    transactionGroup.Commit();
                }
                // end transaction
                LicenseUtils.NumberCommandRun(this.GetType().Name);
            }
            return Result.Succeeded;
        }
    }
}
