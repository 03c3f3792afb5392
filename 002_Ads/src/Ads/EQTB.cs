/*
 * Equality rules for Revit types, for LINQ set operations or dictionaries. Every GetHashCode
 * returns 0, so all items share one hash bucket and only the Equals overloads decide matches.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Ads
{
    public class EqualityComparerTB : IEqualityComparer<ElementId>, IEqualityComparer<Face>, IEqualityComparer<FamilySymbol>,
        IEqualityComparer<ElementType>, IEqualityComparer<ViewType>
    {
        /// <summary>
        /// Uses the ElementId equality operator, which compares the id values.
        /// </summary>
        public bool Equals(ElementId firstInstance, ElementId secondInstance)
        {
            return firstInstance == secondInstance;
        }


        /// <summary>
        /// Faces are equal when their areas are exactly equal, so two different faces of the same
        /// size count as one.
        /// </summary>
        public bool Equals(Face face1, Face face2)
        {
            return face1.Area == face2.Area;
        }

        public int GetHashCode(Face obj)
        {
            return 0;
        }

        public int GetHashCode(ElementId obj)
        {
            return 0;
        }

        public int GetHashCode(Element obj)
        {
            return 0;
        }


        public bool Equals(FamilySymbol x, FamilySymbol y)
        {
            // A null on either side is never equal, even when both are null.
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(FamilySymbol obj)
        {
            return 0;
        }

        public bool Equals(ElementType x, ElementType y)
        {
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(ElementType obj)
        {
            return 0;
        }

        public bool Equals(ViewType x, ViewType y)
        {
            return x.ToString().Equals(y.ToString());
        }

        public int GetHashCode(ViewType obj)
        {
            return 0;
        }
    }
}
