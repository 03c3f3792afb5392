using System.Collections.Generic;
using System.Linq;
using Ads;
using ATool3.UI.WallFinishes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Xunit;

namespace ATool.Tests
{
    public class AdsRoomFinishesTests
    {
        private readonly RevitDocument _revit = new RevitDocument();
        private Document Doc => _revit.Document;

        private Level AddLevel(double elevation) => Doc.AddElement(new Level { Name = "L" + elevation, Elevation = elevation });

        /// <summary>A rectangular room (counter-clockwise boundary) of the given height; height 0: not placed.</summary>
        private Room AddRoom(Level level, double x0, double y0, double x1, double y1, double height = 10, string number = "")
        {
            var room = Doc.AddElement(new Room { Name = "Room " + number, LevelId = level.Id, UnboundedHeight = height });
            room.AddParameter("Number", StorageType.String, number);
            if (height > 0) room.Boundary.Add(Square(x0, y0, x1, y1, level.Elevation));
            return room;
        }

        private static List<BoundarySegment> Square(double x0, double y0, double x1, double y1, double z)
        {
            var corners = new[] { new XYZ(x0, y0, z), new XYZ(x1, y0, z), new XYZ(x1, y1, z), new XYZ(x0, y1, z) };
            return corners.Select((p, i) => new BoundarySegment(Line.CreateBound(p, corners[(i + 1) % 4]))).ToList();
        }

        private static List<Line> Curves(IEnumerable<Element> elements) =>
            elements.Select(e => (Line)((LocationCurve)e.Location).Curve).ToList();

        private List<Wall> Walls() => new FilteredElementCollector(Doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();

        private WallType AddWallType(string name, double width) => Doc.AddElement(new WallType { Name = name, Width = width });

        [Fact]
        public void CreatesFinishWallsInsideTheRoomAlongItsBoundary()
        {
            var level = AddLevel(0);
            var room = AddRoom(level, 0, 0, 10, 8);
            AddRoom(level, 20, 0, 30, 8);
            var lib = new CreateWallFinishesLib(Doc);

            lib.CreateWallFinishesByRooms(new List<Room> { room }, AddWallType("Finish 10", 0.2), "3048", "-152.4");

            var walls = Walls();
            Assert.Equal(4, lib.SuccessWall);
            Assert.All(walls, w => Assert.Equal("Finish 10", w.WallType.Name));
            Assert.All(walls, w => Assert.Equal(10, w.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble(), 9));
            Assert.All(walls, w => Assert.Equal(-0.5, w.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble(), 9));
            Assert.All(walls, w => Assert.Equal(level.Id, w.LevelId));
            var first = Curves(walls).First();
            Assert.True(first.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 0.1, 0)) && first.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 0.1, 0)));
        }

        [Fact]
        public void ARuleRowFinishesOnlyPlacedBoundedRoomsWithItsParameterValueAtTheRoomHeightWhenNoneIsGiven()
        {
            var level = AddLevel(0);
            var matching = AddRoom(level, 0, 0, 4, 4, 9, "P-201");
            AddRoom(level, 10, 0, 14, 4, 9, "P-202");
            AddRoom(level, 20, 0, 24, 4, 0, "P-201");
            var noBoundary = AddRoom(level, 30, 0, 34, 4, 9, "P-201");
            noBoundary.Boundary.Clear();
            AddWallType("Finish", 0);
            var row = new WallFinishParameterExtension(Doc) { SelectedParameter = "Number", ParameterValue = "P-201" };
            var lib = new CreateWallFinishesLib(Doc);

            var rooms = CreateWallFinishesLib.RoomsByParameter(Doc, row.SelectedParameter, row.ParameterValue);
            lib.CreateWallFinishesByRooms(rooms, row.AllWallType.First(t => t.IsSelected).WallType, row.WallHeightValue,
                row.WallBaseOffsetValue);

            Assert.Equal(3, rooms.Count);
            Assert.Equal((4, 1), (lib.SuccessWall, lib.FailWall));
            Assert.All(Curves(Walls()), c => Assert.InRange(c.GetEndPoint(0).X, 0, 4));
            Assert.All(Walls(), w => Assert.Equal(9, w.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble()));
        }

        [Fact]
        public void FloorAndCeilingProgressCountsEachRoomItsLoopsAndTheSegmentsOfItsOuterLoop()
        {
            var level = AddLevel(0);
            var room = AddRoom(level, 0, 0, 10, 8);
            room.Boundary.Add(Square(5, 4, 4, 5, 0));
            var unplaced = AddRoom(level, 0, 0, 1, 1, 0);

            var rooms = new List<Room> { room, unplaced };

            Assert.Equal(1 + 2 + 4 + 1, rooms.CountWork());
            Assert.Equal(1 + 2 + 4 + 1, rooms.CountProgressSteps());
        }
    }
}
