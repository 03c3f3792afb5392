using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace ATool.Tests
{
    public class AdsAlignTests
    {
        private static Result Run(RevitDocument revit, AlignType type, out string message)
        {
            message = "";
            return new AlignLib().Initializer(revit.CommandData, ref message, type);
        }

        [Theory]
        [InlineData(AlignType.Left, new[] { 0.0, 0, 0 }, new[] { 0.0, 5, 2 })]
        [InlineData(AlignType.Right, new[] { 11.0, 12, 10 }, new[] { 0.0, 5, 2 })]
        [InlineData(AlignType.Up, new[] { 0.0, 4, 10 }, new[] { 6.0, 5, 4 })]
        [InlineData(AlignType.Down, new[] { 0.0, 4, 10 }, new[] { 0.0, 0, 0 })]
        [InlineData(AlignType.Center, new[] { 5.5, 6, 5 }, new[] { 0.0, 5, 2 })]
        [InlineData(AlignType.Middle, new[] { 0.0, 4, 10 }, new[] { 3.0, 2.5, 2 })]
        public void AlignsSelectedElementsOnAnEdgeOrCentreLine(AlignType type, double[] minX, double[] minY)
        {
            var revit = new RevitDocument();
            var a = revit.AddBox(0, 0, 2, 1);
            var b = revit.AddBox(4, 5, 5, 7);
            var c = revit.AddBox(10, 2, 13, 5);
            revit.Select(a, b, c);

            var result = Run(revit, type, out _);

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(minX, new[] { a, b, c }.Select(e => e.BoundingBox.Min.X));
            Assert.Equal(minY, new[] { a, b, c }.Select(e => e.BoundingBox.Min.Y));
        }

        [Fact]
        public void DistributesWithEqualGapsBetweenTheOutermostElements()
        {
            var revit = new RevitDocument();
            var first = revit.AddBox(0, 0, 2, 1);
            var last = revit.AddBox(20, 0, 21, 1);
            var middle = revit.AddBox(3, 0, 6, 1);
            var low = revit.AddBox(0, 0, 1, 1);
            var high = revit.AddBox(0, 30, 1, 32);
            var mid = revit.AddBox(0, 5, 1, 6);
            revit.Select(first, last, middle);

            var horizontal = Run(revit, AlignType.Horizontally, out _);
            revit.Select(low, high, mid);
            var vertical = Run(revit, AlignType.Vertically, out _);

            Assert.Equal(Result.Succeeded, horizontal);
            Assert.Equal(new[] { 0.0, 9.5, 20 }, new[] { first, middle, last }.Select(e => e.BoundingBox.Min.X));
            Assert.Equal(Result.Succeeded, vertical);
            Assert.Equal(new[] { 0.0, 15, 30 }, new[] { low, mid, high }.Select(e => e.BoundingBox.Min.Y));
        }

        [Fact]
        public void WithNoSelectionAlignsThePickedElementsOrStopsWhenThePickIsCancelled()
        {
            var revit = new RevitDocument();
            var a = revit.AddBox(1, 0, 2, 1);
            var b = revit.AddBox(5, 0, 6, 1);

            var cancelled = Run(revit, AlignType.Left, out _);
            Assert.Equal(Result.Cancelled, cancelled);
            Assert.Equal(5, b.BoundingBox.Min.X);

            revit.UiDoc.Selection.Picks.Enqueue(new[] { a });
            var tooFew = Run(revit, AlignType.Left, out var message);
            Assert.Equal(Result.Failed, tooFew);
            Assert.NotEmpty(message);

            revit.UiDoc.Selection.Picks.Enqueue(new[] { a, b });
            var picked = Run(revit, AlignType.Left, out _);
            Assert.Equal(Result.Succeeded, picked);
            Assert.Equal(1, b.BoundingBox.Min.X);
            Assert.False(revit.Document.IsModifiable);
        }

        [Fact]
        public void CommandsStopAtTheLicenceCheck()
        {
            var revit = new RevitDocument();
            var a = revit.AddBox(0, 0, 1, 1);
            var b = revit.AddBox(5, 5, 6, 6);
            revit.Select(a, b);
            var message = "";

            Assert.False(LicenseUtils.CheckClassName(nameof(AlignLeftCmd)));
            Assert.Equal(Result.Cancelled, new AlignLeftCmd().Execute(revit.CommandData, ref message, new ElementSet()));
            Assert.Equal(Result.Cancelled, new DistributeVerticallyCmd().Execute(revit.CommandData, ref message, new ElementSet()));
            Assert.Equal(5, b.BoundingBox.Min.X);
        }
    }
}
