using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsExportScheduleTests
    {
        [Fact]
        public void ListsTheProjectsSchedulesByNameNoneChecked()
        {
            var revit = new RevitDocument();
            revit.Document.AddElement(new ViewSchedule { Name = "Windows" });
            revit.Document.AddElement(new ViewSchedule { Name = "Doors" });
            revit.Document.AddElement(new ViewSchedule { Name = "Template", IsTemplate = true });

            var viewModel = new ExportScheduleToExcelViewModel(revit.UiDoc);

            Assert.Equal(new[] { "Doors", "Windows" }, viewModel.AllScheduleExtensions.Select(s => s.Name));
            Assert.DoesNotContain(viewModel.AllScheduleExtensions, s => s.IsExport);
            Assert.True(viewModel.Combine && viewModel.FormatNumber && viewModel.FormatStyle && !viewModel.Multi);
        }
    }
}
