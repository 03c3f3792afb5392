// Revit stand-in (not Revit): a schedule's table is data set on it (title, header, rows of cell texts); Export writes
// it as Revit does: one line a row, cells quoted and joined by the field delimiter.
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
        /// <summary>Stand-in: the rows Revit would show (title row first, then the header, then the data).</summary>
        public List<string[]> Rows { get; } = new List<string[]>();

        public bool Export(string folder, string name, ViewScheduleExportOptions options)
        {
            File.WriteAllLines(Path.Combine(folder, name),
                Rows.Select(r => string.Join(options.FieldDelimiter, r.Select(c => "\"" + c + "\""))));
            return true;
        }
    }
}
