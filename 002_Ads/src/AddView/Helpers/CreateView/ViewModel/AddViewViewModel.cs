/*
 * EqualityComparerAv gives LINQ calls such as Distinct one comparer for several Revit types:
 * element ids by ==, faces by area, family symbols and element types by Id, view types by enum
 * name, and ViewExtensionAv items by ViewType. Each GetHashCode returns 0, which puts every object
 * in one hash bucket, so duplicates are decided entirely by the matching Equals.
 * GetAllSheetsTypeAv uses it to collapse repeated sheet view types.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
namespace Ads
{
    public class EqualityComparerAv : IEqualityComparer<ElementId>,
        IEqualityComparer<Face>, IEqualityComparer<Autodesk.Revit.DB.FamilySymbol>,
        IEqualityComparer<Autodesk.Revit.DB.ElementType>, IEqualityComparer<ViewType>, IEqualityComparer<ViewExtensionAv>
    {
        public bool Equals(ElementId firstInstance, ElementId secondInstance)
        {
            return firstInstance==secondInstance;
        }

        /// <summary>
        /// Two faces count as equal when their areas match exactly, whatever their shape or owner.
        /// </summary>
        public bool Equals(Face face1, Face face2)
        {
            return (face1.Area == face2.Area);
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

        public bool Equals(Autodesk.Revit.DB.FamilySymbol x, Autodesk.Revit.DB.FamilySymbol y)
        {
            // A null on either side never counts as equal, even when both sides are null.
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(Autodesk.Revit.DB.FamilySymbol obj)
        {
            return 0;
        }

        public bool Equals(Autodesk.Revit.DB.ElementType x, Autodesk.Revit.DB.ElementType y)
        {
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(Autodesk.Revit.DB.ElementType obj)
        {
            return 0;
        }

        public bool Equals(Autodesk.Revit.DB.ViewType x, Autodesk.Revit.DB.ViewType y)
        {
            return x.ToString().Equals(y.ToString());
        }

        public int GetHashCode(ViewType obj)
        {
            return 0;
        }

        public bool Equals(ViewExtensionAv x, ViewExtensionAv y)
        {
            return x.ViewType == y.ViewType;
        }

        public int GetHashCode(ViewExtensionAv obj)
        {
            return 0;
        }
    }

}
