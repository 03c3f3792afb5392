/*
 * Supplies the equality and ordering rules used when deduplicating and sorting views, view types
 * and tree nodes. Element types compare by Id, faces by area, and view types and view nodes by the
 * text of the view type. Every hash code is 0, so hash-based LINQ such as Distinct puts all items
 * in one bucket and decides duplicates by Equals alone. The name comparer orders views by Name,
 * and view types and nodes by their ToString text, all with ordinal comparison.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Ads;

public class EqualityComparerRnv : IEqualityComparer<ElementId>, IEqualityComparer<Face>, IEqualityComparer<FamilySymbol>,
    IEqualityComparer<ElementType>, IEqualityComparer<ViewType>, IEqualityComparer<ViewExtensionRnv>
{
    public bool Equals(ElementId firstInstance, ElementId secondInstance)
    {
        return firstInstance == secondInstance;
    }

    /// <summary>
    /// Two null faces compare equal, as do two different faces whose areas happen to be equal.
    /// </summary>
    public bool Equals(Face? face1, Face? face2)
    {
        return face1?.Area == face2?.Area;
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

    public bool Equals(FamilySymbol? x, FamilySymbol? y)
    {
        if (x == null || y == null) return false;
        return x.Id == y.Id;
    }

    public int GetHashCode(FamilySymbol obj)
    {
        return 0;
    }

    public bool Equals(ElementType? x, ElementType? y)
    {
        if (x == null || y == null) return false;
        return x.Id == y.Id;
    }

    public int GetHashCode(ElementType obj)
    {
        return 0;
    }

    /// <summary>
    /// Compares enum names; for example, two FloorPlan values both give "FloorPlan" and match.
    /// </summary>
    public bool Equals(ViewType x, ViewType y)
    {
        return x.ToString().Equals(y.ToString());
    }

    public int GetHashCode(ViewType obj)
    {
        return 0;
    }

    public bool Equals(ViewExtensionRnv x, ViewExtensionRnv y)
    {
        return x.ViewType.ToString().Equals(y.ViewType.ToString());
    }

    public int GetHashCode(ViewExtensionRnv obj)
    {
        return 0;
    }
}

public class SolvoRoComparerNameRnv : IComparer<View>, IComparer<ViewType>, IComparer<ViewExtensionRnv>
{
    public int Compare(View x, View y)
    {
        return string.Compare(x.Name, y.Name, System.StringComparison.Ordinal);
    }

    public int Compare(ViewType x, ViewType y)
    {
        return string.Compare(x.ToString(), y.ToString(), System.StringComparison.Ordinal);
    }

    public int Compare(ViewExtensionRnv x, ViewExtensionRnv y)
    {
        return string.Compare(x.ToString(), y.ToString(), System.StringComparison.Ordinal);
    }
}
