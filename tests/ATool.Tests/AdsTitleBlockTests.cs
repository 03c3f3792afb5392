using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsTitleBlockTests
    {
        [Fact]
        public void OffersTheTitleBlockTypesAndMovesTheTickedSheetsFoundToTheSwapList()
        {
            var revit = new RevitDocument();
            foreach (var name in new[] { "A1", "A3" })
                revit.Document.AddElement(new FamilySymbol { Name = name, Category = Category.GetCategory(revit.Document, BuiltInCategory.OST_TitleBlocks) });
            foreach (var (number, name) in new[] { ("A101", "Plan"), ("A102", "Section"), ("A103", "Detail") })
                revit.Document.AddElement(new ViewSheet { SheetNumber = number, Name = name });
            var viewModel = new DoiKhoGiayViewModel(revit.UiDoc) { SearchSheet = "Sec" };
            viewModel.UpdateAllSheetsExtensions();

            viewModel.AllSheetsExtension[0].SheetItems.Single().IsSelected = true;
            viewModel.AddSheets();

            Assert.Equal(new[] { "A1", "A3" }, viewModel.AllTitleBlocksSource);
            Assert.Equal("A1", viewModel.SelectedTitleBlock);
            Assert.Equal(new[] { "A102" }, viewModel.AllSheetsToAdd.Select(r => r.Number));
        }
    }
}
