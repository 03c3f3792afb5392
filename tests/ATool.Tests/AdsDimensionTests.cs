using System.Collections.Generic;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsDimensionTests
    {
        private static double Mm(double mm) => AUnitUtils.MmToFeet(mm);

        private static DimensionType AddDimensionType(RevitDocument revit)
        {
            var type = revit.Document.AddElement(new DimensionType { Name = "Linear 2.5mm" });
            type.AddParameter("Text Background", StorageType.Integer, 1, BuiltInParameter.DIM_TEXT_BACKGROUND);
            return type;
        }

        private static Grid AddGrid(RevitDocument revit, double x) =>
            revit.Document.AddElement(new Grid { Curve = Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x, 10, 0)) });

        /// <summary>A horizontal dimension at y = 0 across vertical grids at the given x (mm).</summary>
        private static Dimension AddDimension(RevitDocument revit, params double[] xMm)
        {
            var type = AddDimensionType(revit);
            var references = new ReferenceArray();
            foreach (var x in xMm) references.Append(new Reference(AddGrid(revit, Mm(x))));
            using (var t = new Transaction(revit.Document, "dim"))
            {
                t.Start();
                var dimension = revit.Document.Create.NewDimension(revit.Document.ActiveView,
                    Line.CreateBound(XYZ.Zero, XYZ.BasisX), references, type);
                t.Commit();
                return dimension;
            }
        }

        private static void SetTextPosition(RevitDocument revit, Dimension dimension, string offsetMm, int side)
        {
            var command = new AutoDimTextCmd { _viewModel = new OptionsAutoDimTextViewModel { OffsetValue = offsetMm, IsLeader = true } };
            command._viewModel.SelectedLineRelativePositions = command._viewModel.AllLineRelativePositions[side];
            using (var t = new Transaction(revit.Document, "text"))
            {
                t.Start();
                command.SetTextPosition(revit.Document, dimension);
                t.Commit();
            }
        }

        [Fact]
        public void AutoDimTextMovesEachSegmentTextAboveTheLineByTheOffsetWithALeader()
        {
            var revit = new RevitDocument();
            var dimension = AddDimension(revit, 0, 600, 1500);

            SetTextPosition(revit, dimension, "100", 0);

            var segments = dimension.Segments.ToList();
            Assert.Equal(new[] { 600.0, 900 }, segments.Select(s => System.Math.Round(AUnitUtils.FeetToMm(s.Value.Value), 6)));
            Assert.All(segments, s => Assert.True(s.TextPosition.IsAlmostEqualTo(s.Origin + new XYZ(0, Mm(100), 0))));
            Assert.Equal(1, dimension.get_Parameter(BuiltInParameter.DIM_LEADER).AsInteger());
        }

        [Theory]
        [InlineData(150, -50.0)]
        [InlineData(180, -50.0)]
        [InlineData(250, 0.0)]
        public void AutoDimTextMovesASingleValueDimensionOnlyUpTo180Mm(double valueMm, double expectedYMm)
        {
            var revit = new RevitDocument();
            var dimension = AddDimension(revit, 0, valueMm);

            SetTextPosition(revit, dimension, "50", 1);

            Assert.Equal(expectedYMm, System.Math.Round(AUnitUtils.FeetToMm(dimension.TextPosition.Y), 6));
        }

        private static FamilyInstance AddColumn(RevitDocument revit, double minXMm, double minYMm, double sizeMm, bool turned = false)
        {
            double x0 = Mm(minXMm), y0 = Mm(minYMm), x1 = Mm(minXMm + sizeMm), y1 = Mm(minYMm + sizeMm);
            var column = revit.Document.AddElement(new FamilyInstance
            {
                Category = Category.GetCategory(revit.Document, BuiltInCategory.OST_StructuralColumns),
                BoundingBox = new BoundingBoxXYZ(new XYZ(x0, y0, 0), new XYZ(x1, y1, 10))
            });
            double cx = (x0 + x1) / 2, cy = (y0 + y1) / 2;
            var corners = turned // the square turned by 45°: no face along either axis
                ? new[] { new XYZ(cx, y0, 0), new XYZ(x1, cy, 0), new XYZ(cx, y1, 0), new XYZ(x0, cy, 0) }
                : new[] { new XYZ(x0, y0, 0), new XYZ(x1, y0, 0), new XYZ(x1, y1, 0), new XYZ(x0, y1, 0) };
            var loop = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList());
            var solid = GeometryCreationUtilities.CreateExtrusionGeometry(new[] { loop }, XYZ.BasisZ, 10);
            foreach (PlanarFace face in solid.Faces) face.Reference = new Reference(column) { GlobalPoint = face.Origin };
            column.Geometry.Add(solid);
            return column;
        }

        private static double[] SegmentsMm(Dimension dimension) =>
            dimension.Segments.Select(s => System.Math.Round(AUnitUtils.FeetToMm(s.Value.Value), 6)).ToArray();

        [Fact]
        public void DimColumnPlanDimensionsTheColumnFacesToTheNearestGridBelowTheColumn()
        {
            var dimension = DimColumn(true);

            Assert.Equal(new[] { 400.0, 800 }, SegmentsMm(dimension));
            Assert.Equal(500.0, System.Math.Round(AUnitUtils.FeetToMm(((Line)dimension.Curve).Origin.Y), 6));
        }

        [Fact]
        public void DimColumnPlanWithoutGridMeasuresTheColumnWidthAlone()
        {
            var dimension = DimColumn(false);

            Assert.Empty(SegmentsMm(dimension));
            Assert.Equal(400.0, System.Math.Round(AUnitUtils.FeetToMm(dimension.Value.Value), 6));
        }

        [Fact]
        public void DimColumnPlanStandsTheLeftDimensionsAtTheOffsetBesideEachColumn()
        {
            var revit = Plan(6000);
            foreach (var y in new[] { 0.0, 5000 })
                revit.Document.AddElement(new Grid { Curve = Line.CreateBound(new XYZ(-1, Mm(y), 0), new XYZ(30, Mm(y), 0)) });

            var dimensions = DimColumns(revit, true, true, 300, AddColumn(revit, 1000, 1000, 400), AddColumn(revit, 4000, 3000, 400));

            Assert.Equal(new[] { 700.0, 3700 }, dimensions.Select(d => System.Math.Round(AUnitUtils.FeetToMm(((Line)d.Curve).Origin.X), 6)));
            Assert.Equal(new[] { 1000.0, 400 }, SegmentsMm(dimensions[0]));
            Assert.Equal(new[] { 400.0, 1600 }, SegmentsMm(dimensions[1]));
        }

        [Fact]
        public void DimColumnPlanPassesOverATurnedColumnAndDimensionsTheOthers()
        {
            var revit = Plan(3000);

            var dimensions = DimColumns(revit, false, false, 500, AddColumn(revit, 200, 1000, 400, true), AddColumn(revit, 1800, 1000, 400));

            Assert.Equal(400.0, System.Math.Round(AUnitUtils.FeetToMm(Assert.Single(dimensions).Value.Value), 6));
        }

        private static Dimension DimColumn(bool toGrid)
        {
            var revit = Plan(3000);
            return Assert.Single(DimColumns(revit, toGrid, false, 500, AddColumn(revit, 1800, 1000, 400)));
        }

        /// <summary>A plan with a dimension type and vertical grids at x 0 and x2 (mm).</summary>
        private static RevitDocument Plan(double x2Mm)
        {
            var revit = new RevitDocument();
            AddDimensionType(revit);
            AddGrid(revit, 0);
            AddGrid(revit, Mm(x2Mm));
            return revit;
        }

        /// <summary>Dimensions the columns on their left side, or else below them.</summary>
        private static List<Dimension> DimColumns(RevitDocument revit, bool toGrid, bool left, double offsetMm, params Element[] columns)
        {
            var viewModel = new DimColumnPlanViewModel(revit.UiDoc, columns.ToList());
            viewModel.Setting.IsLeft = left;
            viewModel.Setting.IsBottom = !left;
            viewModel.Setting.IsTop = viewModel.Setting.IsRight = false;
            viewModel.Setting.IsDimGrid = toGrid;
            viewModel.Setting.DimOffset = offsetMm;
            return viewModel.Run();
        }

        [Fact]
        public void DimGridLevelDimensionsEachGroupOfParallelGridsOfThePlanView()
        {
            var revit = new RevitDocument();
            AddDimensionType(revit);
            AddGrid(revit, 0);
            AddGrid(revit, Mm(4000));
            AddGrid(revit, Mm(10000));
            revit.Document.AddElement(new Grid { Curve = Line.CreateBound(new XYZ(-1, 2, 0), new XYZ(40, 2, 0)) });
            var viewModel = new DimGridLevelViewModel(revit.UiDoc) { Offset = 1000, IsAutoDistance = false };

            var dimension = Assert.Single(viewModel.RunDimension(revit.Document.ActiveView));

            Assert.Equal(new[] { 4000.0, 6000 }, SegmentsMm(dimension).OrderBy(v => v));
            Assert.Equal(10 + Mm(1000), ((Line)dimension.Curve).Origin.Y, 9);
        }

        [Fact]
        public void DimDirectionTurnsTheTextToTheOtherSideOfTheLine()
        {
            var revit = new RevitDocument();
            var dimension = AddDimension(revit, 0, 600, 1500);
            SetTextPosition(revit, dimension, "100", 0);

            using (var t = new Transaction(revit.Document, "rotate"))
            {
                t.Start();
                dimension.RotateDimension();
                t.Commit();
            }

            Assert.All(dimension.Segments, s => Assert.True(s.TextPosition.IsAlmostEqualTo(s.Origin - new XYZ(0, Mm(100), 0))));
        }

        [Fact]
        public void RemoveZeroDimRecreatesTheDimensionWithoutItsZeroSegmentAndKeepsTheRestAppearance()
        {
            var revit = new RevitDocument();
            var dimension = AddDimension(revit, 0, 600, 600, 1500);
            var doc = revit.Document;
            Dimension recreated;
            using (var t = new Transaction(doc, "zero"))
            {
                t.Start();
                dimension.Segments.get_Item(2).Prefix = "EQ";
                var removed = dimension.TryRemoveZeroes(out var references);
                var data = dimension.Segments.Select(s => new RemoveZeroDimCmd.DimData(s)).ToList();
                recreated = doc.Create.NewDimension(doc.ActiveView, (Line)dimension.Curve, references, dimension.DimensionType);
                new RemoveZeroDimCmd().SetupSegmentAppearance(recreated, data);
                t.Commit();
                Assert.True(removed);
            }

            Assert.Equal(new[] { 600.0, 900 }, SegmentsMm(recreated));
            Assert.Equal(new string[] { null, "EQ" }, recreated.Segments.Select(s => s.Prefix));
        }

        [Theory]
        [InlineData(new[] { 0.0, 600, 1500 })]
        [InlineData(new[] { 0.0, 600 })]
        public void RemoveZeroDimLeavesDimensionsWithoutZeroSegmentsOrWithASingleValue(double[] xMm)
        {
            var dimension = AddDimension(new RevitDocument(), xMm);

            Assert.False(dimension.TryRemoveZeroes(out _));
        }
    }
}
