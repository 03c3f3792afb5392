using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsGridsTests
    {
        private const double MmPerFoot = 304.8;

        private static CreateGridsViewModel CreateGridsViewModel(RevitDocument revit)
        {
            revit.Document.AddElement(new GridType { Name = "6.5mm Bubble" });
            return new CreateGridsViewModel(revit.UiDoc);
        }

        [Fact]
        public void CreatesTheFirstXAndYGridsAcrossTheSpacingsAroundTheCentre()
        {
            var revit = new RevitDocument();
            var viewModel = CreateGridsViewModel(revit);
            var wide = revit.Document.AddElement(new GridType { Name = "Wide" });
            viewModel.SelectedGridType = (GridType)wide;
            viewModel.AddLastXExtensions();
            viewModel.AllXExtensions.Last().Space = 3000;
            viewModel.AddLastYExtensions();
            viewModel.AllYExtensions.Last().Space = 6000;
            var centre = new XYZ(10, 20, 0);

            Grid x, y;
            using (var t = new Transaction(revit.Document, "grids"))
            {
                t.Start();
                x = viewModel.CreateXGrid(centre, 1800 / MmPerFoot);
                y = viewModel.CreateYGrid(centre, 1800 / MmPerFoot);
                t.Commit();
            }

            Assert.Equal(new[] { "A", "B" }, viewModel.AllXExtensions.Select(e => e.Name));
            Assert.Equal(new[] { "1", "2" }, viewModel.AllYExtensions.Select(e => e.Name));
            Assert.Equal("A", x.Name);
            Assert.Equal(new[] { -1800.0, 7800 }, new[] { 0, 1 }.Select(i => System.Math.Round((x.Curve.GetEndPoint(i).X - 10) * MmPerFoot, 6)));
            Assert.Equal("1", y.Name);
            Assert.Equal(new[] { -1800.0, 4800 }, new[] { 0, 1 }.Select(i => System.Math.Round((y.Curve.GetEndPoint(i).Y - 20) * MmPerFoot, 6)));
            Assert.All(new[] { x, y }, g => Assert.Equal(wide.Id, g.LookupParameter("Type").AsElementId()));
        }

        [Fact]
        public void AFirstGridThatCannotBeMadeLeavesNoGrids()
        {
            var revit = new RevitDocument();
            var viewModel = CreateGridsViewModel(revit);
            viewModel.SelectedGridType = null;
            revit.UiDoc.Selection.Picks.Enqueue(new XYZ(10, 20, 0));

            Assert.False(viewModel.CreateGrids());
            Assert.Empty(new FilteredElementCollector(revit.Document).OfClass(typeof(Grid)));
        }

        [Theory]
        [InlineData("A", "B")]
        [InlineData("Z", "A")]
        [InlineData("z", "a")]
        [InlineData("9", "10")]
        [InlineData("01", "02")]
        [InlineData("A-1", "A-1")]
        public void TheNextRowTakesTheNextNumberOrLetterAndLettersRollOverPastZ(string last, string next)
        {
            var viewModel = CreateGridsViewModel(new RevitDocument());
            viewModel.AllXExtensions.Last().Name = last;

            viewModel.AddLastXExtensions();

            Assert.Equal(next, viewModel.AllXExtensions.Last().Name);
        }

        [Theory]
        [InlineData("B", false)]
        [InlineData("2", false)]
        [InlineData("C", true)]
        public void GridNamesAlreadyInTheProjectAreRefused(string existing, bool free)
        {
            var revit = new RevitDocument();
            revit.Document.AddElement(new Grid { Name = existing });
            var viewModel = CreateGridsViewModel(revit);
            viewModel.AddLastXExtensions();
            viewModel.AddLastYExtensions();

            Assert.Equal(free, viewModel.CheckGridName());
        }
    
        [Theory]
        [InlineData(new[] { 3000.0, -1000, 9000 }, "L-1000", "L9000")]
        [InlineData(new[] { 4000.0 }, "L4000", "L4000")]
        public void ExtendGridsStartsFromThePickedGridsBetweenTheLowestAndHighestLevels(double[] elevations, string bottom, string top)
        {
            var revit = new RevitDocument();
            foreach (var mm in elevations)
                revit.Document.AddElement(new Level { Name = "L" + mm, Elevation = mm / MmPerFoot });
            var a = revit.Document.AddElement(new Grid { Name = "A" });
            var b = revit.Document.AddElement(new Grid { Name = "B" });
            var wall = revit.Document.AddElement(new Wall());
            revit.UiDoc.Selection.Picks.Enqueue(new Element[] { a, wall, b });
            var picked = revit.UiDoc.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, new GridsSelectionFilter()).ToList();

            var viewModel = new ExtendGridViewModel(revit.UiDoc, picked);

            Assert.Equal(new[] { a, b }, viewModel.AllGrids);
            Assert.Equal(bottom, viewModel.SelectedLevelBottom.Name);
            Assert.Equal(top, viewModel.SelectedLevelTop.Name);
            Assert.Equal(("0", "3000"), (viewModel.BottomOffset, viewModel.TopOffset));
        }
    }
}
