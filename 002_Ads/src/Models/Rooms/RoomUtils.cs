using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Ads
{
    /// <summary>Room collectors (FloorUtils.GetAllFloor is the floor twin).</summary>
    public static class RoomUtils
    {
        public static List<Room> GetAllRooms(this Document doc, bool isActiveView = false)
        {
            var collector = isActiveView
                ? new FilteredElementCollector(doc, doc.ActiveView.Id)
                : new FilteredElementCollector(doc);
            return collector.OfCategory(BuiltInCategory.OST_Rooms).WhereElementIsNotElementType().Cast<Room>().ToList();
        }
    }
}
