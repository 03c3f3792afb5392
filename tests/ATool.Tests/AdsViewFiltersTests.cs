using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsViewFiltersTests
    {
        private static ParameterFilterElement Filter(RevitDocument revit, string name) =>
            revit.Document.AddElement(new ParameterFilterElement { Name = name });

        private static View Template(RevitDocument revit, string name, ViewType type, params FilterElement[] filters)
        {
            var template = revit.Document.AddElement(new ViewPlan { Name = name, ViewType = type, IsTemplate = true });
            using (var t = new Transaction(revit.Document, "filters"))
            {
                t.Start();
                foreach (var f in filters) template.AddFilter(f.Id);
                t.Commit();
            }
            return template;
        }

        // The command's view model without its window-only start (a MaterialDesign DialogHost), run on the active view.
        private static CopyFiltersViewModel Run(RevitDocument revit)
        {
            var viewModel = (CopyFiltersViewModel)FormatterServices.GetUninitializedObject(typeof(CopyFiltersViewModel));
            viewModel.UiApp = revit.CommandData.Application;
            viewModel.UiDoc = revit.UiDoc;
            viewModel.Doc = revit.Document;
            viewModel.Run();
            return viewModel;
        }

        [Fact]
        public void CopyFiltersListsTheFiltersOfTheActiveViewsTemplateAndEveryTemplateToCopyTo()
        {
            var revit = new RevitDocument();
            var walls = Filter(revit, "Walls");
            var doors = Filter(revit, "Doors");
            var picked = revit.Document.AddElement(new SelectionFilterElement { Name = "Picked" });
            var planTemplate = Template(revit, "Plan", ViewType.FloorPlan, walls, doors, picked);
            Template(revit, "3D", ViewType.ThreeD, walls);
            revit.Document.ActiveView.ViewTemplateId = planTemplate.Id;
            using (var t = new Transaction(revit.Document, "hide"))
            {
                t.Start();
                planTemplate.SetFilterVisibility(doors.Id, false);
                t.Commit();
            }

            var viewModel = Run(revit);

            Assert.Equal(planTemplate, viewModel.SelectedViewTemplateFrom);
            Assert.Equal(new[] { "Walls:True", "Doors:False", "Picked:True" }, viewModel.AllFiltersOfView.Select(f => f.Name + ":" + f.Visibility));
            Assert.Equal("Tất cả", viewModel.SelectedViewType.Name);
            Assert.Equal(new[] { "3D:1", "Plan:3" }, viewModel.AllViewsToCopy.Select(v => v.Name + ":" + v.FilterCount));
        }

        [Fact]
        public void VisibilityEnabledAndAddedFiltersAreWrittenToTheTemplateThatControlsTheView()
        {
            var revit = new RevitDocument();
            var walls = Filter(revit, "Walls");
            Filter(revit, "Doors");
            var planTemplate = Template(revit, "Plan", ViewType.FloorPlan, walls);
            revit.Document.ActiveView.ViewTemplateId = planTemplate.Id;
            var viewModel = Run(revit);
            var row = viewModel.AllFiltersOfView.Single();
            row.Visibility = false;
            row.Enabled = false;
            viewModel.SelectedFilterToEdit = new ObservableCollection<CopyFiltersExtension> { row };

            viewModel.EditFilterVisibility();
            viewModel.RunCommandSetEnabled();
            var add = new AddFiltersViewModel(viewModel);
            add.AllFilters.Single().IsSelected = true;
            add.AddSelected();
            viewModel.RunCommandAddFilter();

            Assert.False(planTemplate.GetFilterVisibility(walls.Id));
            Assert.False(planTemplate.GetIsFilterEnabled(walls.Id));
            Assert.Equal(new[] { "Walls", "Doors" }, planTemplate.GetOrderedFilters().Select(id => revit.Document.GetElement(id).Name));
            Assert.Empty(revit.Document.ActiveView.GetFilters());
            Assert.Equal(2, viewModel.AllViewsToCopy.Single().FilterCount);
        }

        [Fact]
        public void CopyFromAViewWhoseTemplateHoldsTheFiltersGivesAPlainViewTheirOverridesAndVisibility()
        {
            var revit = new RevitDocument();
            var walls = Filter(revit, "Walls");
            var planTemplate = Template(revit, "Plan", ViewType.FloorPlan, walls);
            revit.Document.ActiveView.ViewTemplateId = planTemplate.Id;
            var target = revit.Document.AddElement(new ViewPlan { Name = "L2" });
            using (var t = new Transaction(revit.Document, "overrides"))
            {
                t.Start();
                planTemplate.SetFilterOverrides(walls.Id, new OverrideGraphicSettings().SetProjectionLineColor(new Color(255, 0, 0)));
                planTemplate.SetFilterVisibility(walls.Id, false);
                t.Commit();
            }
            var viewModel = Run(revit);
            viewModel.IsViewTemplate = false;
            viewModel.AllFiltersOfView.Single().IsSelected = true;
            viewModel.AllViewsToCopy.Single(v => v.View == target).IsSelected = true;

            using (var t = new Transaction(revit.Document, "copy"))
            {
                t.Start();
                viewModel.CopySelectedFilters();
                t.Commit();
            }

            Assert.Equal(255, target.GetFilterOverrides(walls.Id).ProjectionLineColor.Red);
            Assert.False(target.GetFilterVisibility(walls.Id));
            Assert.Equal(1, viewModel.AllViewsToCopy.Single(v => v.View == target).FilterCount);
        }

        [Theory]
        [InlineData(0, new[] { "Level 1", "L2", "A1" })]   // all views and sheets
        [InlineData(1, new[] { "Level 1", "L2" })]         // floor plans only: no templates
        public void ViewsToCopyToFollowTheChosenViewTypeWithoutTemplatesOrASchedulesType(int typeIndex, string[] expected)
        {
            var revit = new RevitDocument();
            revit.Document.AddElement(new ViewPlan { Name = "L2" });
            Template(revit, "Plan", ViewType.FloorPlan);
            using (var t = new Transaction(revit.Document, "sheet"))
            {
                t.Start();
                ViewSheet.Create(revit.Document, ElementId.InvalidElementId).Name = "A1";
                t.Commit();
            }
            var viewModel = Run(revit);

            viewModel.IsViewTemplate = false;
            viewModel.SelectedViewType = viewModel.AllViewTypes[typeIndex];

            Assert.DoesNotContain(viewModel.AllViewTypes, v => v.ViewType == ViewType.Schedule);
            Assert.Equal(expected.OrderBy(n => n), viewModel.AllViewsToCopy.Select(v => v.View.Name).OrderBy(n => n));
        }

        [Fact]
        public void AScheduleHasNoFiltersToCopy()
        {
            var revit = new RevitDocument();
            revit.Document.ActiveView = revit.Document.AddElement(new ViewSchedule { Name = "Doors", ViewType = ViewType.Schedule });

            Assert.Empty(Run(revit).AllFiltersOfView);
        }
    }
}
