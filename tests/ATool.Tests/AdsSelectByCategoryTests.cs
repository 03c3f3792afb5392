using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsSelectByCategoryTests
    {
        [Fact]
        public void SelectsTheCheckedCategoriesInTheViewOrTheProjectAndNothingWhenNoneIsChecked()
        {
            var revit = new RevitDocument();
            var doc = revit.Document;
            var other = doc.AddElement(new ViewPlan { Name = "Level 2" });
            var text = Category.GetCategory(doc, BuiltInCategory.OST_TextNotes);
            var here = doc.AddElement(new TextNote { Category = text, OwnerViewId = doc.ActiveView.Id });
            var there = doc.AddElement(new TextNote { Category = text, OwnerViewId = other.Id });
            revit.AddBox(0, 0, 1, 1);
            var viewModel = new SelectByCategoryViewModel(revit.UiDoc);
            Assert.Equal(new[] { "Generic Model", "Text Notes", "Views" }, viewModel.Categories.Select(c => c.Name));

            viewModel.Categories.Single(c => c.Name == "Text Notes").IsChecked = true;
            viewModel.SelectViewObjs();
            Assert.Equal(new[] { here.Id }, revit.UiDoc.Selection.GetElementIds());

            viewModel.SelectDocObjs();
            Assert.Equal(new[] { here.Id, there.Id }, revit.UiDoc.Selection.GetElementIds().OrderBy(id => id.Value));

            viewModel.Categories.ForEach(c => c.IsChecked = false);
            viewModel.SelectDocObjs();
            Assert.Empty(revit.UiDoc.Selection.GetElementIds());
        }
    }
}
