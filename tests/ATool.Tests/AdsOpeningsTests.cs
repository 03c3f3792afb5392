using System.Collections.Generic;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;

namespace ATool.Tests
{
    /// <summary>Lintels, tie beams, door sills and tiles on a stand-in document.</summary>
    public class AdsOpeningsTests
    {
        private static double Ft(double mm) => mm / 304.8;

        private readonly RevitDocument _revit = new RevitDocument();
        private Document Doc => _revit.Document;
        private readonly Level _level;

        public AdsOpeningsTests() => _level = Doc.AddElement(new Level { Name = "Level 1" });

        private FamilySymbol AddBeamType(string name, double b)
        {
            var symbol = Doc.AddElement(new FamilySymbol
                { Name = name, Category = Category.GetCategory(Doc, BuiltInCategory.OST_StructuralFraming) });
            symbol.AddParameter("b", StorageType.Double, Ft(b));
            return symbol;
        }

        private Wall AddWall(params (double mm, MaterialFunctionAssignment function)[] layers)
        {
            var type = Doc.AddElement(new WallType { Name = "Wall" });
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(
                layers.Select(l => new CompoundStructureLayer(Ft(l.mm), l.function, ElementId.InvalidElementId)).ToList()));
            var wall = Doc.AddElement(new Wall { TypeId = type.Id, LevelId = _level.Id,
                Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            wall.AddParameter("Structural Material", StorageType.String, "Concrete", BuiltInParameter.STRUCTURAL_MATERIAL_TYPE);
            wall.AddParameter("Unconnected Height", StorageType.Double, Ft(3000), BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            wall.AddParameter("Base Offset", StorageType.Double, 0.0, BuiltInParameter.WALL_BASE_OFFSET);
            wall.AddParameter("Base Constraint", StorageType.ElementId, _level.Id, BuiltInParameter.WALL_BASE_CONSTRAINT);
            return wall;
        }

        private FamilyInstance AddDoor(Wall wall, BuiltInCategory category = BuiltInCategory.OST_Doors)
        {
            var symbol = Doc.AddElement(new FamilySymbol { Name = "Door 900", Category = Category.GetCategory(Doc, category) });
            symbol.AddParameter("Width", StorageType.Double, Ft(900));
            symbol.AddParameter("Height", StorageType.Double, Ft(2100));
            var door = Doc.AddElement(new FamilyInstance { TypeId = symbol.Id, Host = wall, LevelId = _level.Id,
                Category = symbol.Category, Location = new LocationPoint(new XYZ(5, 0, 0)) });
            door.AddParameter("Sill Height", StorageType.Double, 0.0, BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
            return door;
        }

        [Fact]
        public void LintelOverADoorIsTheBeamTypeOfTheWallCoreWidth()
        {
            AddBeamType("300x300", 300);
            var b200 = AddBeamType("200x300", 200);
            var wall = AddWall((20, MaterialFunctionAssignment.Finish1), (200, MaterialFunctionAssignment.Structure),
                (20, MaterialFunctionAssignment.Finish2));
            var door = AddDoor(wall);
            var vm = new TaoLanhToViewModel(_revit.UiDoc) { Setting = new SettingLintel(0, "", false, "200") };

            var lintel = vm.CreateLintels(new List<FamilyInstance> { door }, null).Single();

            Assert.Same(b200, lintel.Symbol);
            Assert.Equal(StructuralType.Beam, lintel.StructuralType);
            Assert.Equal(Ft(900 + 2 * 200), ((LocationCurve)lintel.Location).Curve.Length, 9);
            Assert.Equal(Ft(2100), lintel.get_Parameter(BuiltInParameter.Z_OFFSET_VALUE).AsDouble(), 9);
            Assert.True(JoinGeometryUtils.AreElementsJoined(Doc, lintel, wall));
        }

        [Fact]
        public void ALintelOfATurnedLinkRunsAlongItsWall()
        {
            AddBeamType("200x300", 200);
            var door = AddDoor(AddWall((200, MaterialFunctionAssignment.Structure)));
            var link = new Transform { BasisX = XYZ.BasisY, BasisY = new XYZ(-1, 0, 0), Origin = new XYZ(20, 0, 0) };

            var lintel = new TaoLanhToViewModel(_revit.UiDoc).CreateLintels(new List<FamilyInstance> { door }, link).Single();

            Assert.True(((Line)((LocationCurve)lintel.Location).Curve).Direction.IsAlmostEqualTo(XYZ.BasisY));
        }

        [Fact]
        public void WithoutAStructuralLayerOrMatchingTypeTheLintelTakesTheFirstBeamType()
        {
            var first = AddBeamType("200x300", 200);
            AddBeamType("300x300", 300);
            var door = AddDoor(AddWall((100, MaterialFunctionAssignment.Finish1)));

            var lintel = new TaoLanhToViewModel(_revit.UiDoc).CreateLintels(new List<FamilyInstance> { door }, null).Single();

            Assert.Same(first, lintel.Symbol);
        }

        [Fact]
        public void TheLintelCommandNeedsABeamTypeLoaded()
        {
            Assert.False(LintelLib.CheckAnyBeamType(Doc));
            AddBeamType("200x300", 200);
            Assert.True(LintelLib.CheckAnyBeamType(Doc));
        }

        [Fact]
        public void TieBeamWindowListsTheFramingTypesByName()
        {
            AddBeamType("b", 300);
            AddBeamType("a", 200);
            Doc.AddElement(new FamilySymbol { Name = "Door", Category = Category.GetCategory(Doc, BuiltInCategory.OST_Doors) });
            var framing = Category.GetCategory(Doc, BuiltInCategory.OST_StructuralFraming);
            framing.Name = "Khung kết cấu"; // Revit in another language
            try
            {
                var vm = new TaoGiangTuongViewModel(_revit.UiDoc);

                Assert.Equal(new[] { "a", "b" }, vm.AllBeamType.Select(t => t.Name));
                Assert.Equal("a", vm.SelectedBeamType.Name);
            }
            finally
            {
                framing.Name = "Structural Framing";
            }
        }

        [Fact]
        public void DoorSillFloorTakesTheDoorsOutline()
        {
            var door = AddDoor(AddWall((200, MaterialFunctionAssignment.Structure)));
            XYZ P(double x, double y, double z) => new XYZ(x, y, z);
            var lines = new List<Line>
            {
                Line.CreateBound(P(4.5, -0.3, 0), P(5.5, -0.3, 0)), Line.CreateBound(P(5.5, -0.3, 0), P(5.5, 0.3, 0)),
                Line.CreateBound(P(5.5, 0.3, 0), P(4.5, 0.3, 0)), Line.CreateBound(P(4.5, 0.3, 0), P(4.5, -0.3, 0)),
                Line.CreateBound(P(4.5, -0.3, 7), P(5.5, -0.3, 7)), Line.CreateBound(P(4.6, 0, 0), P(4.6, 0, 7)),
                Line.CreateBound(P(4.6, -0.1, 0), P(5.4, -0.1, 0))
            };
            var floorType = Doc.AddElement(new FloorType { Name = "Sill" });

            var loops = TaoLenCuaLib.CreateCurveLoops(TaoLenCuaLib.ProjectLinesToPlane(lines));
            Floor floor;
            using (var t = new Transaction(Doc, "sill"))
            {
                t.Start();
                floor = Floor.Create(Doc, loops, floorType.Id, door.LevelId);
                TaoLenCuaLib.SetSourceIdParameter(floor, door);
                t.Commit();
            }

            Assert.Equal(4, loops.Single().Count());
            Assert.True(floor.BoundingBox.Min.IsAlmostEqualTo(P(4.5, -0.3, 0)));
            Assert.True(floor.BoundingBox.Max.IsAlmostEqualTo(P(5.5, 0.3, 0)));
            Assert.Equal(door.Id.ToString(), floor.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString());
        }

        [Fact]
        public void TilesCoverTheRoomOfEachToolTileWithItsSizeAndParameters()
        {
            var room = Doc.AddElement(new Autodesk.Revit.DB.Architecture.Room { Name = "Bath", LevelId = _level.Id });
            XYZ[] c = { XYZ.Zero, new XYZ(Ft(2000), 0, 0), new XYZ(Ft(2000), Ft(1000), 0), new XYZ(0, Ft(1000), 0) };
            room.Boundary.Add(c.Select((p, i) => new BoundarySegment(Line.CreateBound(p, c[(i + 1) % 4]))).ToList());
            var type = Doc.AddElement(new FamilySymbol { Name = "500x500", FamilyName = "ATool_Tile" });
            foreach (var (name, mm) in new[] { ("Chieu Rong Ban Ve", 500.0), ("Chieu Cao Ban Ve", 500.0), ("Bề Dày", 10.0), ("Do Rong Vien", 0.0) })
                type.AddParameter("ATool_Type_" + name, StorageType.Double, Ft(mm));
            type.AddParameter("ATool_Type_Vật Liệu Nền", StorageType.ElementId, ElementId.InvalidElementId);
            var tile = Doc.AddElement(new FamilyInstance { TypeId = type.Id, Room = room,
                Category = Category.GetCategory(Doc, BuiltInCategory.OST_GenericModel) });
            tile.AddParameter("Comments", StorageType.String, "Gạch 1", BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
            _revit.UiDoc.Selection.Picks.Enqueue(tile);

            var vm = new CreateTitleViewModel(_revit.CommandData);

            Assert.Equal(8, vm.Tiles.Count);
            Assert.All(vm.Tiles, t => Assert.Equal(Ft(500) * Ft(500) * Ft(10), ((Solid)t.Geometry.Single()).Volume, 9));
            Assert.All(vm.Tiles, t => Assert.Equal("Gạch 1", t.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString()));
        }

        [Fact]
        public void TilesPickOfAnElementThatIsNoTileLaysNoTile()
        {
            _revit.UiDoc.Selection.Picks.Enqueue(_level);

            Assert.Empty(new CreateTitleViewModel(_revit.CommandData).Tiles);
            Assert.False(new TileSelectionFilter("ATool_Tile").AllowElement(_level));
        }
    }
}
