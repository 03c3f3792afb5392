using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Xunit;

namespace ATool.Tests
{
    public class AdsViewDepthTests
    {
        [Fact]
        public void ShadesEachRoomsElementsFromBlackToGreyByDistanceAndHalftonesTheFarthest()
        {
            var revit = new RevitDocument();
            var doc = revit.Document;
            var section = doc.AddElement(new View { ViewType = ViewType.Section, Origin = XYZ.Zero, ViewDirection = -XYZ.BasisY });
            doc.AddElement(new Room { BoundingBox = new BoundingBoxXYZ(new XYZ(0, 0, 0), new XYZ(10, 20, 3)) });
            Element Box(double y) => revit.AddBox(1, y, 2, y + 1);
            var far = Box(14);
            var near = Box(2);
            var middle = Box(8);
            var outside = Box(40);
            var note = doc.AddElement(new TextNote { BoundingBox = new BoundingBoxXYZ(new XYZ(1, 3, 0), new XYZ(2, 4, 0)) });
            var command = new ViewDepthRoom { activeView = section };

            using (var t = new Transaction(doc))
            {
                t.Start("depth");
                foreach (var room in LibViewDepth.GetAllRooms(doc))
                    typeof(ViewDepthRoom).GetMethod("ViewDepth", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(command, new object[] { doc, LibViewDepth.GetElementsInRoom(doc, room) });
                t.Commit();
            }

            byte? Grey(Element e) => section.GetElementOverrides(e.Id).ProjectionLineColor?.Red;
            Assert.Equal(new byte?[] { 0, 85, null, null, null }, new[] { near, middle, far, outside, note }.Select(Grey));
            Assert.True(section.GetElementOverrides(far.Id).Halftone);
            Assert.False(section.GetElementOverrides(outside.Id).Halftone);
        }
    }
}
