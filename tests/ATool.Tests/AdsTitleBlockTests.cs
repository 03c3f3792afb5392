using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsTitleBlockTests
    {
        [Fact]
        public void OffersTheTitleBlockTypesMovesTheTickedSheetsFoundToTheSwapListAndGivesThemTheChosenTitleBlock()
        {
            var revit = new RevitDocument();
            var category = Category.GetCategory(revit.Document, BuiltInCategory.OST_TitleBlocks);
            var a1 = revit.Document.AddElement(new FamilySymbol { Name = "A1", Category = category });
            revit.Document.AddElement(new FamilySymbol { Name = "A3", Category = category });
            var titleBlocks = new[] { ("A101", "Plan"), ("A102", "Section"), ("A103", "Detail") }.Select(s =>
                revit.Document.AddElement(new FamilyInstance { Category = category, TypeId = a1.Id,
                    OwnerViewId = revit.Document.AddElement(new ViewSheet { SheetNumber = s.Item1, Name = s.Item2 }).Id })).ToList();
            var viewModel = new DoiKhoGiayViewModel(revit.UiDoc) { SearchSheet = "Sec" };
            viewModel.UpdateAllSheetsExtensions();

            viewModel.AllSheetsExtension[0].SheetItems.Single().IsSelected = true;
            viewModel.AddSheets();

            Assert.Equal(new[] { "A1", "A3" }, viewModel.AllTitleBlocksSource);
            Assert.Equal("A1", viewModel.SelectedTitleBlock);
            Assert.Equal(new[] { "A102" }, viewModel.AllSheetsToAdd.Select(r => r.Number));
            // with no search typed, switching the selection mode lists the sheets not yet moved
            var unsearched = new DoiKhoGiayViewModel(revit.UiDoc);
            unsearched.AllSheetsExtension[0].SheetItems.First(s => s.Number == "A101").IsSelected = true;
            unsearched.AddSheets();
            unsearched.IsCurrentSelectionSheet = false;
            Assert.Equal(new[] { "A102", "A103" }, unsearched.AllSheetsExtension[0].SheetItems.Select(s => s.Number));
            viewModel.SelectedTitleBlock = "A3";
            // ChangeTitleBlock ends in a WinForms message box, which throws where there is no X display.
            System.Environment.SetEnvironmentVariable("DISPLAY", null);
            Assert.Throws<System.TypeInitializationException>(viewModel.ChangeTitleBlock);

            Assert.Equal(new[] { "A1", "A3", "A1" }, titleBlocks.Select(t => t.Symbol.Name));
            Assert.Empty(viewModel.AllSheetsToAdd);
        }
    }
}
