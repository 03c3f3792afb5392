// Revit stand-in (not Revit): a schedule's fields and the table Revit would compute from its elements,
// kept as plain data set on the schedule (rows of cell texts; group header rows are text cells).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum SectionType { None = -1, Header, Body, Summary, Footer }

    public enum CellType { Text, Parameter, ParameterText, CalculatedValue, CombinedParameter, Inherited }

    public partial class ScheduleFieldId
    {
        internal ScheduleFieldId(int index) => IntegerValue = index;
        public int IntegerValue { get; }
    }

    public partial class ScheduleField
    {
        public ScheduleField(string name) => Name = name;
        public string Name { get; }
        public bool IsHidden { get; set; }
        public string GetName() => Name;
    }

    public partial class ScheduleDefinition
    {
        /// <summary>Stand-in: the fields of the schedule, in column order.</summary>
        public List<ScheduleField> Fields { get; } = new List<ScheduleField>();
        public IList<ScheduleFieldId> GetFieldOrder() => Fields.Select((f, i) => new ScheduleFieldId(i)).ToList();
        public ScheduleField GetField(ScheduleFieldId fieldId) => Fields[fieldId.IntegerValue];
    }

    public partial class TableSectionData
    {
        /// <summary>Stand-in: the cell texts, a row at a time.</summary>
        public List<string[]> Rows { get; } = new List<string[]>();

        /// <summary>Stand-in: the rows that are text (group headers, blank lines) rather than element rows.</summary>
        public HashSet<int> TextRows { get; } = new HashSet<int>();

        public int NumberOfRows => Rows.Count;
        public CellType GetCellType(int row, int column) => TextRows.Contains(row) ? CellType.Text : CellType.Parameter;
    }

    public partial class TableData
    {
        private readonly Dictionary<SectionType, TableSectionData> _sections = new Dictionary<SectionType, TableSectionData>();

        public TableSectionData GetSectionData(SectionType sectionType) =>
            _sections.TryGetValue(sectionType, out var data) ? data : _sections[sectionType] = new TableSectionData();
    }

    public partial class ViewSchedule
    {
        private readonly TableData _tableData = new TableData();
        public ScheduleDefinition Definition { get; } = new ScheduleDefinition();
        public TableData GetTableData() => _tableData;
        public string GetCellText(SectionType sectionType, int row, int column) =>
            _tableData.GetSectionData(sectionType).Rows[row][column];
    }
}
