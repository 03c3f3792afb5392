// Revit stand-in (not Revit): Export writes a schedule's table (the body rows set as data on it) as Revit does:
// one line a row, cells quoted and joined by the field delimiter.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ViewScheduleExportOptions
    {
        public string FieldDelimiter { get; set; } = "\t";
    }

    public partial class ViewSchedule
    {
        /// <summary>Writes the rows of the table's body (set as data on the schedule, see Schedules.cs).</summary>
        public bool Export(string folder, string name, ViewScheduleExportOptions options)
        {
            File.WriteAllLines(Path.Combine(folder, name),
                _tableData.GetSectionData(SectionType.Body).Rows.Select(r => string.Join(options.FieldDelimiter, r.Select(c => "\"" + c + "\""))));
            return true;
        }
    }
}
