using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsRenameTests
    {
        private static RenameViewViewModel ListViews(RevitDocument revit, params View[] views)
        {
            var viewModel = new RenameViewViewModel(revit.UiDoc);
            foreach (var row in viewModel.AllViewsExtension[0].ViewItems.SelectMany(t => t.ViewItems))
                row.IsSelected = views.Any(v => v.Id == row.Id);
            viewModel.AddViews();
            return viewModel;
        }

        [Fact]
        public void RenamesListedViewsInTwoPassesSoNewNamesMayTakeOldOnes()
        {
            var revit = new RevitDocument();
            var a = revit.Document.AddElement(new ViewPlan { Name = "A" });
            var aa = revit.Document.AddElement(new ViewPlan { Name = "AA" });
            var viewModel = ListViews(revit, a, aa);
            viewModel.FindValue = "A";
            viewModel.ReplaceValue = "AA";

            viewModel.evt();
            viewModel.evs();

            Assert.Equal(new[] { "AA", "AAAA", "Level 1" }, new[] { a.Name, aa.Name, revit.Document.ActiveView.Name });
            Assert.Empty(viewModel.AllViewsToRename);
        }

        [Fact]
        public void ANewViewNameHeldByAViewOutsideTheListIsRefused()
        {
            var revit = new RevitDocument();
            var b = revit.Document.AddElement(new ViewPlan { Name = "B" });
            var viewModel = ListViews(revit, b);
            viewModel.FindValue = "B";
            viewModel.ReplaceValue = "Level 1";

            viewModel.evt();
            viewModel.evs();

            Assert.Equal("Level 1", revit.Document.ActiveView.Name);
            Assert.NotEqual("Level 1", b.Name);
        }

        [Fact]
        public void TheViewSearchIgnoresCase()
        {
            var revit = new RevitDocument();
            revit.Document.AddElement(new ViewPlan { Name = "Ground Floor" });
            var viewModel = new RenameViewViewModel(revit.UiDoc) { SearchView = "ground floor" };

            viewModel.UpdateAllViewsExtensions();

            Assert.Equal(new[] { "Ground Floor" }, viewModel.AllViewsExtension[0].ViewItems.SelectMany(t => t.ViewItems).Select(v => v.Name));
        }

        [Theory]
        [InlineData("P-", "-S", "", "", "Plan", "P-Plan-S")]
        [InlineData("", "", "Plan", "View", "Plan 1", "View 1")]
        [InlineData("P-", "", "P", "X", "Plan", "X-Xlan")]
        public void NewViewNamesFromPrefixSuffixAndFindReplace(string prefix, string suffix, string find, string replace,
            string name, string expected)
        {
            var revit = new RevitDocument();
            var viewModel = ListViews(revit, revit.Document.AddElement(new ViewPlan { Name = name }));
            viewModel.Prefix = prefix;
            viewModel.Suffix = suffix;
            viewModel.FindValue = find;
            viewModel.ReplaceValue = replace;

            viewModel.evt();

            Assert.Equal(expected, viewModel.AllViewsToRename.Single().NewName);
        }

        [Fact]
        public void DuplicatesTheTickedViewsWithTheirDetailingIntoTheList()
        {
            var revit = new RevitDocument();
            var plan = revit.Document.ActiveView;
            revit.Document.AddElement(new TextNote { OwnerViewId = plan.Id });
            var viewModel = new RenameViewViewModel(revit.UiDoc);
            viewModel.AllViewsExtension[0].ViewItems[0].IsSelected = true;

            viewModel.DuplicateViews();

            var copy = viewModel.AllViewsToRename.Single().View;
            Assert.Equal("Level 1 Copy 1", copy.Name);
            Assert.Single(new FilteredElementCollector(revit.Document, copy.Id).OfType<TextNote>().Where(n => n.OwnerViewId == copy.Id));
        }

        [Fact]
        public void ListsSheetsFoundByNumberMovesTickedOnesToTheListAndDuplicatesSheets()
        {
            var revit = new RevitDocument();
            foreach (var (number, name) in new[] { ("A101", "Plan"), ("A102", "Section"), ("B201", "Detail") })
                revit.Document.AddElement(new ViewSheet { SheetNumber = number, Name = name });
            var viewModel = new RenameSheetViewModel(revit.UiDoc) { SearchSheet = "A1" };
            viewModel.AllSheetView();
            var found = viewModel.AllSheetsExtension[0].SheetItems;
            Assert.Equal(new[] { "Plan", "Section" }, found.Select(r => r.Name));

            found[0].IsSelected = true;
            viewModel.AddToPrintsAll();
            viewModel.AllSheetsExtension[0].SheetItems.Single().IsSelected = true;
            viewModel.DuplicateSheets();

            Assert.Equal(new[] { "A101", "A1021" }, viewModel.AllSheetsToAdd.Select(r => r.Number));
            Assert.Equal(4, new FilteredElementCollector(revit.Document).OfType<ViewSheet>().Count());
        }
    }
}
