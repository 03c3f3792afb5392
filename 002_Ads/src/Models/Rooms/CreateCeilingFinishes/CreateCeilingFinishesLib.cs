/*
 * Sizes the progress bar for a list of rooms before ceilings are created from them.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;

namespace Ads;

public static class CreateCeilingFinishesLib
{
    /// <summary>
    /// Counts 1 per room and, for a non-null room with nonzero UnboundedHeight, 1 per boundary loop
    /// plus 1 per segment of the first loop only; a room with loops of 4 and 3 segments gives 1 + 2
    /// + 4 = 7.
    /// </summary>
    internal static double CountProgressSteps(this List<Room> modelRooms)
    {
        double value = 0;
        foreach (var room in modelRooms)
        {
            value += 1;
            if (room != null)
                if (room.UnboundedHeight != 0)
                {
                    var boundaryOps = new SpatialElementBoundaryOptions();
                    var crvs = room.GetBoundarySegments(boundaryOps);
                    if (crvs.Count != 0)
                    {
                        for (int j = 0; j < crvs.Count; j++)
                        {
                            value += 1;
                            if (j == 0)
                                foreach (BoundarySegment bs in crvs[j])
                                {
                                    value += 1;
                                }
                        }
                    }
                }
        }

        return value;
    }
}
