using System.Collections.Generic;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Xunit;

namespace ATool.Tests
{
    public class AdsPurgeTests
    {
        /// <summary>A project holding, of each kind, elements in use and elements no one uses.</summary>
        private static RevitDocument Project()
        {
            var revit = new RevitDocument();
            var doc = revit.Document;
            var sheet = doc.AddElement(new ViewSheet { Name = "Plans" });
            var template = doc.AddElement(new ViewPlan { Name = "Used template", IsTemplate = true });
            doc.AddElement(new ViewPlan { Name = "Unused template", IsTemplate = true });
            var placed = doc.AddElement(new ViewPlan { Name = "Placed", ViewTemplateId = template.Id });
            doc.AddElement(new ViewPlan { Name = "Loose" });
            var schedule = doc.AddElement(new ViewSchedule { Name = "Doors" });
            doc.AddElement(new ViewSchedule { Name = "Windows" });
            doc.AddElement(new ParameterFilterElement { Name = "Walls" });
            doc.AddElement(new ParameterFilterElement { Name = "Doors" });
            doc.AddElement(new LinePatternElement { Name = "Dash" });
            doc.AddElement(new LinePatternElement { Name = "IMPORT-HIDDEN" });
            doc.AddElement(new ParameterElement { Name = "Fire rating" });
            doc.AddElement(new ParameterElement { Name = "Old code" });
            doc.AddElement(new Room { Name = "Office", Area = 12.5 });
            doc.AddElement(new Room { Name = "Unplaced" });
            doc.AddElement(new ImportInstance { Name = "site.dwg" });
            revit.AddBox(0, 0, 1, 1).AddParameter("Fire rating", StorageType.String, "60 min");
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                Viewport.Create(doc, sheet.Id, placed.Id, XYZ.Zero);
                ScheduleSheetInstance.Create(doc, sheet.Id, schedule.Id, XYZ.Zero);
                t.Commit();
            }
            return revit;
        }

        private static string[] Names(IEnumerable<ElementExtensionPurge> items) => items.Select(i => i.Name).ToArray();

        private static bool Exists(RevitDocument revit, string name) =>
            new FilteredElementCollector(revit.Document).Any(e => e.Name == name);

        [Theory]
        [InlineData("Filter", "Doors,Walls", "Walls")]
        [InlineData("Line", "IMPORT-HIDDEN", "IMPORT-HIDDEN")]
        [InlineData("Parameter", "Old code", "Old code")]
        [InlineData("Room", "Unplaced", "Unplaced")]
        [InlineData("Schedule", "Windows", "Windows")]
        [InlineData("Sheet", "Plans", "Plans")]
        [InlineData("CadImport", "site.dwg", "site.dwg")]
        public void PaneListsTheUnusedOnesWhenAskedAndDeletesTheCheckedOnes(string kind, string listed, string deleted)
        {
            var revit = Project();
            var app = revit.CommandData.Application;
            IEnumerable<ElementExtensionPurge> items;
            System.Action purge;
            switch (kind)
            {
                case "Filter":
                    var filters = new FilterCleanViewModel(app);
                    items = filters.AllFiltersExtension; purge = filters.PurgeNCommand; break;
                case "Line":
                    var lines = new LineCleanViewModel(app) { IsImport = true };
                    lines.GetAllLinePatterns(lines.IsImport);
                    items = lines.AllLinePatternsExtension; purge = lines.PurgeNCommand; break;
                case "Parameter":
                    var parameters = new ParameterCleanViewModel(app);
                    parameters.GetAllParameters(true);
                    items = parameters.AllParametersExtension; purge = parameters.PurgeNCommand; break;
                case "Room":
                    var rooms = new RoomCleanViewModel(app);
                    rooms.UpdateLists(true);
                    items = rooms.AllRoomsExtension; purge = rooms.PurgeNCommand; break;
                case "Schedule":
                    var schedules = new SchedulesCleanViewModel(app);
                    schedules.GetSchedules(true);
                    items = schedules.AllSchedulesExtension; purge = schedules.PurgeNCommand; break;
                case "Sheet":
                    var sheets = new SheetCleanViewModel(app);
                    items = sheets.AllSheetsExtension; purge = sheets.PurgeNCommand; break;
                default:
                    var imports = new CadImportCleanViewModel(app);
                    items = imports.AllImportedsExtension; purge = imports.DeleteSelectedImports; break;
            }

            Assert.Equal(listed.Split(','), Names(items));
            items.Single(i => i.Name == deleted).IsSelected = true;
            purge();

            Assert.False(Exists(revit, deleted));
            Assert.All(listed.Split(',').Where(n => n != deleted), n => Assert.True(Exists(revit, n)));
        }

        [Fact]
        public void SearchBoxKeepsOnlyTheNamesHoldingItsText()
        {
            var filters = new FilterCleanViewModel(Project().CommandData.Application) { SearchView = "wal" };
            filters.GetAllFilters();
            Assert.Equal(new[] { "Walls" }, Names(filters.AllFiltersExtension));
        }

        [Fact]
        public void ViewsNotOnSheetsAndTemplatesNotInUseAreListedAsUnused()
        {
            var revit = Project();
            var views = new ViewCleanViewModel(revit.CommandData.Application);
            var templates = new ViewTemplateCleanViewModel(revit.CommandData.Application);

            views.LoadViews(true);
            templates.LoadViewTemplates(true);

            Assert.Equal(new[] { "Level 1", "Loose" },
                views.AllViewsExtension.Single().ViewItems.Single(t => t.ViewType == ViewType.FloorPlan).ViewItems.Select(v => v.Name));
            Assert.Equal(new[] { "Unused template" },
                templates.AllViewTemplatesExtension.Single().ViewItems.SelectMany(t => t.ViewItems).Select(v => v.Name));

            views.SearchView = "lOOSE";
            views.LoadViews(true);
            Assert.Equal(new[] { "Loose" }, views.AllViewsExtension.Single().ViewItems.SelectMany(t => t.ViewItems).Select(v => v.Name));
        }
    }
}
