using System.Collections.Generic;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsExportCadTests
    {
        [Fact]
        public void SheetTreeFollowsTheBrowserFoldersAndChecksThePreselectedOrTheSheetSetsSheets()
        {
            var revit = new RevitDocument();
            var doc = revit.Document;
            doc.SheetBrowserOrganization.GroupParameters.Add("Discipline");
            ViewSheet Sheet(string number, string name, string discipline)
            {
                var sheet = doc.AddElement(new ViewSheet { Name = name, SheetNumber = number });
                if (discipline != null) sheet.AddParameter("Discipline", StorageType.String, discipline);
                return sheet;
            }
            Sheet("A102", "Roof", "Architecture");
            var plan = Sheet("A101", "Plan", "Architecture");
            var beams = Sheet("S201", "Beams", "Structure");
            Sheet("000", "Cover", null);
            doc.AddElement(new ViewSheetSet { Name = "Structure set" }).Views.Insert(beams);
            var viewModel = new ExportCadViewModel(revit.UiDoc);

            viewModel.ReadData(new List<ElementId> { plan.Id });

            Assert.Equal(new[] { "Architecture", "Sheets", "Structure" }, viewModel.SheetGroups.Select(g => g.Name));
            Assert.Equal(new[] { "A101 - Plan", "A102 - Roof" },
                viewModel.SheetGroups[0].SubItems.Cast<SheetExportExtension>().Select(s => s.DisplayName));
            Assert.True(viewModel.SheetGroups[0].IsExpanded);
            Assert.Equal(1, viewModel.SelectedSheetsCount);

            viewModel.SelectedSheetSet = viewModel.AllSheetSet.Single(s => s.Name == "Structure set");

            var sheets = viewModel.SheetGroups.SelectMany(g => g.SubItems).Cast<SheetExportExtension>();
            Assert.Equal(new[] { beams.Id }, sheets.Where(s => s.IsChecked).Select(s => s.Id));
        }

        [Fact]
        public void AModelWithNoSheetsHasNoneToExport()
        {
            var viewModel = new ExportCadViewModel(new RevitDocument().UiDoc);

            viewModel.ReadData(new List<ElementId>());

            Assert.Equal(0, viewModel.SelectedSheetsCount);
        }
    }
}
