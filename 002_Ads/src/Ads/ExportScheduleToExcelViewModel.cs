/*
 * Backs the schedule-export dialog. It holds the Revit documents, the output folder (Desktop by
 * default), the option flags and the progress percentage, and each setter raises a change
 * notification under an encoded name. The constructor wraps every schedule in the document, sorted
 * by name, in a ScheduleExtension; if there are none it shows an error and leaves the list empty.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System;

namespace Ads
{
    public class ExportScheduleToExcelViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;
        private string _folderPath;
        private double _percent;
        /// <summary>
        /// Process exports only the entries whose IsExport flag is set.
        /// </summary>
        public ObservableCollection<ScheduleExtension> AllScheduleExtensions { get; set; } = new ObservableCollection<ScheduleExtension>();
        public ObservableCollection<ScheduleExtension> SelectedScheduleExtensions { get; set; } = new ObservableCollection<ScheduleExtension>();

        private bool _multi;
        private bool _combine;
        private bool _formatNumber;
        private bool _formatStyle;

        public ExportScheduleToExcelViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = UiDoc.Document;

            // Number and style formatting, along with Combine, start switched on; Multi starts
            // off, so by default all schedules go into one workbook.
            FormatNumber = true;
            FormatStyle = true;
            Combine = true;
            FolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var viewSchedules = ScheduleUtils.GetAllViewSchedules(Doc).OrderBy(s => s.Name).ToList();
            // Returning here leaves AllScheduleExtensions empty, so Process later finds nothing to
            // export.
            if (viewSchedules.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("S2jDtG5nIHTDrG0gdGjhuqV5IGLhuqNuZyB0aOG7kW5nIGvDqiBuw6BvISBWdWkgbMOybmcga2nhu4NtIHRyYQ==")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("RXhwb3J0IHNjaGVkdWxl"))), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            foreach (ViewSchedule viewSchedule in viewSchedules)
            {
                ScheduleExtension scheduleExtention = new ScheduleExtension(viewSchedule);
                AllScheduleExtensions.Add(scheduleExtention);
            }
        }

        /// <summary>
        /// Used both as the workbook destination and as the location of the temporary text exports.
        /// </summary>
        public string FolderPath
        {
            get { return _folderPath; }
            set { _folderPath = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("RnVsbFBhdGg="))); }
        }
        /// <summary>
        /// Written by Process after each schedule as a 0–100 value.
        /// </summary>
        public double Percent
        {
            get { return _percent; }
            set
            {
                _percent = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("UGVyY2VudA==")));
            }
        }

        /// <summary>
        /// When true, one workbook per schedule, named after it; when false, one shared workbook
        /// named after the document title.
        /// </summary>
        public bool Multi
        {
            get { return _multi; }
            set { _multi = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TXVsdGk="))); }
        }
        public bool Combine
        {
            get { return _combine; }
            set { _combine = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q29tYmluZQ=="))); }
        }
        /// <summary>
        /// When true, numeric text is stored as numbers with a matching number format; otherwise
        /// every cell holds text.
        /// </summary>
        public bool FormatNumber
        {
            get { return _formatNumber; }
            set { _formatNumber = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Rm9ybWF0TnVtYmVy"))); }
        }
        /// <summary>
        /// When true, the title, header and data rows get fills, borders and bold text.
        /// </summary>
        public bool FormatStyle
        {
            get { return _formatStyle; }
            set { _formatStyle = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Rm9ybWF0U3R5bGU="))); }
        }
    }
}
