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
            viewModel.GetIdByViewCommand.Execute(null); // "Go to": views on sheets only
            Assert.Equal(new[] { "L1", "Level 1" }, viewModel.ViewsExtension.SelectMany(g => g.ViewItems).Select(v => v.Name));
            viewModel.SearchViews();

            foreach (var item in viewModel.ViewsExtension) item.IsSelected = true;
            foreach (var item in viewModel.SheetsExtension) item.IsSelected = true;
            viewModel.KeyCommand = 1;
            viewModel.ExEvent.Raise();
            viewModel.ExEvent.Run(revit.CommandData.Application);

            Assert.Empty(first.GetAllPlacedViews());
            Assert.Empty(new FilteredElementCollector(revit.Document).OfType<ScheduleSheetInstance>());
        }
    
        [Fact]
        public void SectionBoxBoundsEachChosenLevelUpToTheLevelAbove()
        {
            var revit = new RevitDocument();
            var doc = revit.Document;
            doc.AddElement(new ViewFamilyType { ViewFamily = ViewFamily.ThreeDimensional });
            doc.AddElement(new Level { Name = "L1", Elevation = 0 });
            doc.AddElement(new Level { Name = "L2", Elevation = 10 });
            revit.AddBox(-5, -2, 20, 8);
            var viewModel = new SectionBoxViewModel(revit.UiDoc) { TienTo = "3D-", HauTo = "", BaseOffset = 304.8, TopOffset = 0 };
            viewModel.Levels[0].LevelItems.Single(l => l.Name == "L2").IsSelected = false;

            var view = viewModel.CreateSectionBoxes().Single();

            Assert.Equal("3D-L1", view.Name);
            var box = view.GetSectionBox();
            Assert.Equal((-5.0, -2.0, 1.0), (box.Min.X, box.Min.Y, System.Math.Round(box.Min.Z, 6)));
            Assert.Equal((20.0, 8.0, 10.0), (box.Max.X, box.Max.Y, box.Max.Z));
        }
    
        [Fact]
        public void OverrideCropViewOverridesTheCropRegionLineOfTheCheckedViewsOnly()
        {
            var revit = new RevitDocument();
            var doc = revit.Document;
            var dash = doc.AddElement(new LinePatternElement { Name = "Dash" });
            doc.AddElement(new LinePatternElement { Name = "Aligning Line 1/8\"" });
            var chosen = AddView<ViewPlan>(revit, "L1", ViewType.FloorPlan);
            var other = AddView<ViewPlan>(revit, "L2", ViewType.FloorPlan);
            var crop = doc.AddElement(new Element { Name = "L1", Category = Category.GetCategory(doc, BuiltInCategory.OST_Viewers) });
            var otherCrop = doc.AddElement(new Element { Name = "L2", Category = Category.GetCategory(doc, BuiltInCategory.OST_Viewers) });
            var viewModel = new OverrideCropViewViewModel(revit.UiDoc) { IsActiveView = false, IsPickViewport = false, IsCurrentSelection = false };
            viewModel.IsEntireProject = true;
            viewModel.AllViewsExtension[0].ViewItems.SelectMany(t => t.ViewItems).Single(v => v.Name == "L1").IsSelected = true;
            viewModel.SelectedPattern = "Dash";
            viewModel.Color = new Color(255, 0, 0);
            viewModel.Weight = 6;
            viewModel.Halftone = true;

            Assert.Equal(new[] { chosen }, OverrideCropViewLib.Apply(viewModel));

            var settings = chosen.GetElementOverrides(crop.Id);
            Assert.Equal((dash.Id, (byte)255, 6, true),
                (settings.ProjectionLinePatternId, settings.ProjectionLineColor.Red, settings.ProjectionLineWeight, settings.Halftone));
            Assert.Equal(-1, other.GetElementOverrides(otherCrop.Id).ProjectionLineWeight);
        }

        [Fact]
        public void OverrideCropViewPickEndedWithEscapeOverridesNoView()
        {
            var revit = new RevitDocument();
            revit.Document.AddElement(new LinePatternElement { Name = "Dash" });
            var viewModel = new OverrideCropViewViewModel(revit.UiDoc) { IsActiveView = false, IsPickViewport = true };

            Assert.Empty(OverrideCropViewLib.Apply(viewModel));
        }
    }
}
