using System;
using System.Collections.Generic;
using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ATool3.UI.WallFinishes
{
    /// <summary>Builds finish walls inside rooms along their boundary; ProgressCreateWallFinishesWindow runs it with
    /// the choices of CreateWallFinishesViewModel and shows its progress.</summary>
    public class CreateWallFinishesLib
    {
        private readonly Document _doc;

        public CreateWallFinishesLib(Document doc) => _doc = doc;

        public int SuccessWall { get; private set; }
        public int FailWall { get; private set; }

        /// <summary>Called before each room with the share done (0-100); false stops and rolls the walls back.</summary>
        public Func<Room, double, bool> Step { get; set; } = (room, percent) => true;

        /// <summary>The rooms whose parameter (by name) shows the value.</summary>
        public static List<Room> RoomsByParameter(Document doc, string parameterName, string value) =>
            doc.GetAllRooms().Where(room =>
            {
                var parameter = room.LookupParameter(parameterName);
                var text = parameter?.StorageType == StorageType.String ? parameter.AsString() : parameter?.AsValueString();
                return text != null && text.Equals(value);
            }).ToList();

        /// <summary>One wall a boundary segment, moved into the room by half its width; height and base offset in mm,
        /// an empty height takes the room's height. Unplaced rooms are passed over; a room without boundary fails.</summary>
        public void CreateWallFinishesByRooms(List<Room> rooms, WallType wallType, string height, string baseOffset)
        {
            var tran = new Transaction(_doc);
            tran.Start("A.Tool - Create Wall Finishes");
            for (var i = 0; i < rooms.Count; i++)
            {
                var room = rooms[i];
                if (!Step(room, 100.0 * i / rooms.Count))
                {
                    tran.RollBack();
                    return;
                }
                if (room.UnboundedHeight == 0) continue;
                var segments = room.GetBoundarySegments(new SpatialElementBoundaryOptions()).SelectMany(loop => loop).ToList();
                if (segments.Count == 0) FailWall++;
                var wallHeight = string.IsNullOrEmpty(height) ? room.UnboundedHeight : height.MmStringToFeet();
                foreach (var segment in segments)
                {
                    try
                    {
                        var curve = segment.GetCurve().CreateOffset(-wallType.Width / 2, XYZ.BasisZ);
                        Wall.Create(_doc, curve, wallType.Id, room.LevelId, wallHeight, baseOffset.MmStringToFeet(), false, false);
                        SuccessWall++;
                    }
                    catch (Exception)
                    {
                        FailWall++;
                    }
                }
            }
            tran.Commit();
        }
    }
}
