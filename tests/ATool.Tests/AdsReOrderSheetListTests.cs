using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsReOrderSheetListTests
    {
        [Theory]
        [InlineData(false, new[] { 2, 1, 3, 0 })]
        [InlineData(true, new[] { 2, 1, 1, 0 })]
        public void NumbersSheetsInScheduleRowOrderIntoTheChosenColumnRestartingAtGroupHeadersWhenGroupedSkippingReadOnly(bool isGroup, int[] expected)
        {
            var revit = new RevitDocument();
            var sheets = new[] { "A102", "A101", "B201", "B202" }.Select(n =>
            {
                var sheet = revit.Document.AddElement(new ViewSheet { SheetNumber = n });
                sheet.AddParameter("Order", StorageType.Integer).IsReadOnly = n == "B202";
                return sheet;
            }).ToList();
            var schedule = revit.Document.AddElement(new ViewSchedule());
            schedule.Definition.Fields.AddRange(new[] { new ScheduleField("Number"), new ScheduleField("Order") });
            var body = schedule.GetTableData().GetSectionData(SectionType.Body);
            foreach (var row in new[] { "A", "A101", "A102", "B", "B201", "B202" }) body.Rows.Add(new[] { row, "" });
            body.TextRows.UnionWith(new[] { 0, 3 });
            revit.Document.ActiveView = schedule;
            var viewModel = new ReOrderSheetListViewModel(revit.UiDoc) { IsGroup = isGroup };
            Assert.Equal(new[] { "Number", "Order" }, viewModel.AllColumns);

            viewModel.SelectedColumn = "Order";
            viewModel.ReNumberSheets();

            Assert.Equal(expected, sheets.Select(s => s.LookupParameter("Order").AsInteger()));
        }
    }
}
