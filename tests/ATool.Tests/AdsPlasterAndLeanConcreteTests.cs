using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;

namespace ATool.Tests
{
    public class AdsPlasterAndLeanConcreteTests
    {
        private readonly RevitDocument _revit = new RevitDocument();
        private Document Doc => _revit.Document;

        [Fact]
        public void PlasterParametersAreSharedProjectParametersOnWallsAndOthersDoNotPassTheCheck()
        {
            var wall = Doc.AddElement(new Wall { Category = Category.GetCategory(Doc, BuiltInCategory.OST_Walls) });
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var categories = new List<Category> { Category.GetCategory(Doc, BuiltInCategory.OST_Walls) };
            using (var t = new Transaction(Doc))
            {
                t.Start("Plaster parameters");
                foreach (var (name, spec) in new[] { ("Plaster A", SpecTypeId.Boolean.YesNo), ("Plaster B", SpecTypeId.String.Text) })
                    ParameterUtils.CreateSharedParamater(Doc, Doc.Application, file, name, "Plaster", spec, new ForgeTypeId(""), "", categories, true, true, true);
                t.Commit();
            }

            var created = ParameterUtils.GetProjectParameterData(Doc).Select(p => p.Name).ToList();
            Assert.Equal(2, created.Count);
            Assert.All(created, name => Assert.NotNull(wall.LookupParameter(name)));
            Assert.False(TaoVuaTratLib.CheckParam(Doc));
        }

        [Fact]
        public void LeanConcreteOffersFloorTypesByNameAt100MmAndFindsTheFoundationsBottomFace()
        {
            var loop = CurveLoop.Create(new List<Curve> { Line.CreateBound(new XYZ(0, 0, -2), new XYZ(4, 0, -2)),
                Line.CreateBound(new XYZ(4, 0, -2), new XYZ(4, 3, -2)), Line.CreateBound(new XYZ(4, 3, -2), new XYZ(0, 3, -2)),
                Line.CreateBound(new XYZ(0, 3, -2), new XYZ(0, 0, -2)) });
            var footing = Doc.AddElement(new FamilyInstance { StructuralType = StructuralType.Footing });
            footing.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, 1.5));

            foreach (var name in new[] { "Screed 50", "Lean concrete 100", "Screed 30" }) Doc.AddElement(new FloorType { Name = name });
            Doc.AddElement(new FloorType { Name = "Foundation slab", IsFoundationSlab = true });
            var vm = new BeTongLotMongViewModel(_revit.UiDoc);
            var bottom = ASolidUtils.GetBottomFace(ASolidUtils.GetSolid(footing, false));

            Assert.Equal(new[] { "Lean concrete 100", "Screed 30", "Screed 50" }, vm.AllFloor.Select(f => f.Name));
            Assert.Equal(("Lean concrete 100", 100.0), (vm.SelectedBeTongLot.Name, vm.FloorOffset));
            Assert.Equal(-2, bottom.Origin.Z, 9);
            Assert.Equal(12, bottom.Area, 9);
        }
    }
}
