using System.IO;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>A schedule row of the export window, checked to be exported.</summary>
    public class ScheduleExtension : ViewModelBase
    {
        private bool _isExport;

        public ScheduleExtension(ViewSchedule viewSchedule) => ViewSchedule = viewSchedule;

        public ViewSchedule ViewSchedule { get; }
        public string Name => ViewSchedule.Name;

        public bool IsExport
        {
            get => _isExport;
            set
            {
                _isExport = value;
                OnPropertyChanged();
            }
        }
    }

    public static class ScheduleUtils
    {
        public static IEnumerable<ViewSchedule> GetAllViewSchedules(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().Where(s => !s.IsTemplate);
    }

    public static class ExportSchedulesLib
    {
        /// <summary>Exports the schedule as text (Revit's default tab-delimited form) into the temp folder.</summary>
        public static void ToTxTFile(ViewSchedule schedule) =>
            schedule.Export(Path.GetTempPath(), schedule.Name + ".txt", new ViewScheduleExportOptions());
    }
}
