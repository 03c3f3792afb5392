using System.Linq;
using System.Runtime.Serialization;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsViewsTests
    {
        private static T AddView<T>(RevitDocument revit, string name, ViewType type, bool template = false) where T : View, new()
        {
            return revit.Document.AddElement(new T { Name = name, ViewType = type, IsTemplate = template });
        }

        private static ViewSheet AddSheet(RevitDocument revit, string number)
        {
            using (var t = new Transaction(revit.Document, "sheet"))
            {
                t.Start();
                var sheet = ViewSheet.Create(revit.Document, ElementId.InvalidElementId);
                sheet.SheetNumber = number;
                t.Commit();
                return sheet;
            }
        }

        private static void Place(RevitDocument revit, ViewSheet sheet, View view)
        {
            using (var t = new Transaction(revit.Document, "place"))
            {
                t.Start();
                Viewport.Create(revit.Document, sheet.Id, view.Id, XYZ.Zero);
                t.Commit();
            }
        }

        [Fact]
        public void FastViewTreeGroupsViewsByTypeMarksViewsOnSheetsAndListsTheSheets()
        {
            var revit = new RevitDocument();
            var placed = AddView<ViewPlan>(revit, "L2", ViewType.FloorPlan);
            AddView<ViewPlan>(revit, "L1", ViewType.FloorPlan);
            AddView<ViewPlan>(revit, "Tpl", ViewType.FloorPlan, template: true);
            AddView<View>(revit, "{3D}", ViewType.ThreeD);
            var sheet = AddSheet(revit, "A101");
            Place(revit, sheet, placed);
            var viewModel = (FastViewViewModel)FormatterServices.GetUninitializedObject(typeof(FastViewViewModel));
            viewModel.Doc = revit.Document;

            viewModel.SetPaperSheet();

            var groups = viewModel.AllViewsExtension.ToDictionary(g => g.Name.Trim());
            Assert.Equal(new[] { "L1", "L2", "Level 1" }, groups["Floor Plan"].ViewItems.Select(v => v.Name.Trim()));
            Assert.EndsWith("ava_unck.png", groups["Floor Plan"].ViewItems[0].ImagePath);
            Assert.EndsWith("ava.png", groups["Floor Plan"].ViewItems[1].ImagePath);
            Assert.Single(groups["3D View"].ViewItems);
            Assert.Empty(groups["Schedule"].ViewItems);
            Assert.Equal(sheet, groups["Sheet"].ViewItems.Single().View);
        }

        [Fact]
        public void AddViewPlacesTheCheckedViewsOnTheCheckedSheetsAndTakesThemOff()
        {
            var revit = new RevitDocument();
            var plan = AddView<ViewPlan>(revit, "L1", ViewType.FloorPlan);
            var schedule = AddView<ViewSchedule>(revit, "Doors", ViewType.Schedule);
            AddView<ViewPlan>(revit, "Tpl", ViewType.FloorPlan, template: true);
            var first = AddSheet(revit, "A101");
            AddSheet(revit, "A102");
            var viewModel = new AddViewViewModel(revit.UiDoc);
            Assert.DoesNotContain("Tpl", viewModel.ViewsExtension.SelectMany(g => g.ViewItems).Select(v => v.Name));
            foreach (var item in viewModel.ViewsExtension) item.IsSelected = true;
            foreach (var item in viewModel.SheetsExtension) item.IsSelected = true;

            viewModel.KeyCommand = 0;
            viewModel.ExEvent.Raise();
            viewModel.ExEvent.Run(revit.CommandData.Application);

            // a view goes on one sheet only; a schedule goes on each sheet
            var viewports = new FilteredElementCollector(revit.Document).OfType<Viewport>().Where(v => v.ViewId == plan.Id);
            Assert.Equal(new[] { first.Id }, viewports.Select(v => v.SheetId));
            Assert.Equal(2, new FilteredElementCollector(revit.Document).OfType<ScheduleSheetInstance>().Count(s => s.ScheduleId == schedule.Id));

            foreach (var item in viewModel.ViewsExtension) item.IsSelected = true;
            foreach (var item in viewModel.SheetsExtension) item.IsSelected = true;
            viewModel.KeyCommand = 1;
            viewModel.ExEvent.Raise();
            viewModel.ExEvent.Run(revit.CommandData.Application);

            Assert.Empty(first.GetAllPlacedViews());
            Assert.Empty(new FilteredElementCollector(revit.Document).OfType<ScheduleSheetInstance>());
        }
    }
}
