using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;

namespace ATool.Tests
{
    public class AdsAnnotationTests
    {
        [Fact]
        public void OffersEveryParameterAsSourceAndOnlyWritableOnesAsTargetInTheViewOrSelection()
        {
            var revit = new RevitDocument();
            var wall = revit.Document.AddElement(new Wall());
            wall.AddParameter("Mark", StorageType.String);
            wall.AddParameter("Area", StorageType.Double).IsReadOnly = true;
            revit.Document.AddElement(new Floor()).AddParameter("Comments", StorageType.String);

            var inView = new TransferParameterViewModel(revit.UiDoc);
            revit.Select(wall);
            var inSelection = new TransferParameterViewModel(revit.UiDoc);

            Assert.Equal(new[] { "Area", "Comments", "Mark", "View Name" }, inView.AllSourceParameter);
            Assert.Equal(new[] { "Comments", "Mark", "View Name" }, inView.AllTargetParameter);
            Assert.Equal(("Area", "Comments"), (inView.SelectedSourceParameter, inView.SelectedTargetParameter));
            Assert.Equal("2025", inView.RvtVersion);
            Assert.True(inView.IsCurrentView && !inView.IsCurrentSelection);
            Assert.True(inSelection.IsCurrentSelection && !inSelection.IsCurrentView);
        }

        [Fact]
        public void TransfersALengthToANumberParameterAsItsValueAndToATextParameterAsItsShownText()
        {
            var revit = new RevitDocument();
            var walls = new[] { 3.0, 10.0 }.Select(length =>
            {
                var wall = revit.Document.AddElement(new Wall());
                wall.AddParameter("Length", StorageType.Double, length);
                wall.AddParameter("Width", StorageType.Double);
                wall.AddParameter("Mark", StorageType.String);
                return wall;
            }).ToList();
            var viewModel = new TransferParameterViewModel(revit.UiDoc) { SelectedSourceParameter = "Length" };

            foreach (var target in new[] { "Width", "Mark" })
            {
                viewModel.SelectedTargetParameter = target;
                viewModel.TransferParameter();
            }

            Assert.Equal(new[] { 3.0, 10.0 }, walls.Select(w => w.LookupParameter("Width").AsDouble()));
            Assert.Equal(new[] { "914.4", "3048" }, walls.Select(w => w.LookupParameter("Mark").AsString()));
        }

        [Theory]
        [InlineData(1, new[] { false, true })]
        [InlineData(9, new[] { true, false })]
        public void DisallowsAndAllowsTheJoinAtTheEndNearerThePickOfAWallOrBeam(double pickX, bool[] expected)
        {
            var revit = new RevitDocument();
            var line = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            var wall = revit.Document.AddElement(new Wall { Location = new LocationCurve(line) });
            var beam = revit.Document.AddElement(new FamilyInstance
            {
                Category = Category.GetCategory(revit.Document, BuiltInCategory.OST_StructuralFraming),
                Location = new LocationCurve(line)
            });
            var command = new DissallowJoinCmd();
            var transaction = new Transaction(revit.Document);
            var pick = new XYZ(pickX, 1, 0);

            command.NotAllowJoin(transaction, wall, pick);
            command.NotAllowJoin(transaction, beam, pick);

            Assert.Equal(expected, new[] { WallUtils.IsWallJoinAllowedAtEnd(wall, 0), WallUtils.IsWallJoinAllowedAtEnd(wall, 1) });
            Assert.Equal(expected, new[] { StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 0), StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 1) });

            command.AllowJoin(transaction, wall, pick);
            Assert.True(WallUtils.IsWallJoinAllowedAtEnd(wall, 0) && WallUtils.IsWallJoinAllowedAtEnd(wall, 1));
        }
    }
}
