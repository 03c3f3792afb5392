using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsCopyTextTests
    {
        [Fact]
        public void OffersTheWritableTextAndIntegerParametersOfTheChosenCategory()
        {
            var revit = new RevitDocument();
            var wall = revit.Document.AddElement(new Wall());
            wall.AddParameter("Mark", StorageType.String);
            wall.AddParameter("Comments", StorageType.String);
            wall.AddParameter("Type Name", StorageType.String).IsReadOnly = true;
            wall.AddParameter("Length", StorageType.Double);
            var viewModel = new CopyTextViewModel(revit.UiDoc);

            viewModel.SelectedBuiltInCategory = viewModel.AllBuiltInCategories.Single(c => c.BuiltInCategory == BuiltInCategory.OST_Walls);
            viewModel.LoadParameter();

            Assert.Equal(new[] { "Comments", "Mark" }, viewModel.AllParameters.Select(p => p.Definition.Name));
            Assert.Equal("Comments", viewModel.SelectedParameter.Definition.Name);
        }

        [Theory]
        [InlineData(0, new[] { "W1" })]
        [InlineData(100, new[] { "W1", "W2" })]
        public void FindsTheTextNotesOverlappingAnElementWithinTheToleranceInMm(double toleranceMm, string[] expected)
        {
            var revit = new RevitDocument();
            var wall = revit.AddBox(0, 0, 10, 1);
            foreach (var (text, minX) in new[] { ("W1", 9.5), ("W2", 10.2), ("W3", 12.0) })
            {
                var note = revit.Document.AddElement(new TextNote
                {
                    OwnerViewId = revit.Document.ActiveView.Id,
                    BoundingBox = new BoundingBoxXYZ(new XYZ(minX, 0, 0), new XYZ(minX + 1, 1, 0))
                });
                using (var t = new Transaction(revit.Document, "text"))
                {
                    t.Start();
                    note.Text = text;
                    t.Commit();
                }
            }

            var found = wall.GetTextNoteIntersectWithElement(revit.Document, toleranceMm);

            Assert.Equal(expected, found.Select(n => n.Text));
        }
    }
}
