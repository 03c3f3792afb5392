/*
 * Returns every CAD link type in the document, collected by class with no instance or category
 * filter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class ImportUtils
    {
        public static List<CADLinkType> GetAllCadLinkTypes(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(CADLinkType)).
                Cast<CADLinkType>().ToList();
        }

    }
}
