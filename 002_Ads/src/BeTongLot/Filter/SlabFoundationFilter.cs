/*
 * Holds a selection filter that limits picking to whole elements of five categories, matched by
 * category name. It also holds two equality comparers that compare by ElementId. Both comparers
 * return a constant hash code, so every item falls in the same bucket and equality rests entirely
 * on Equals.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;

namespace Ads
{
    public class SlabFoundationFilter : ISelectionFilter
    {
        /// <summary>
        /// The match is by category name string. Modul is given as a literal, while the others come
        /// from ACategory.
        /// </summary>
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(ACategory.StructuralFoundation) ||
                el.Category.Name.Equals(ACategory.Floor) ||
                el.Category.Name.Equals(ACategory.Wall) ||
                el.Category.Name.Equals("Modul") ||
                el.Category.Name.Equals(ACategory.Component);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false rejects every sub-element reference, so only whole elements can be
            // picked.
            return false;
        }
    }
    public class EqualityComparerLintelError : IEqualityComparer<ElementId>
    {
        public bool Equals(ElementId firstInstance, ElementId secondInstance)
        {
            // A null first argument is never equal to anything, not even another null.
            return firstInstance != null && firstInstance.Equals(secondInstance);
        }

        public int GetHashCode(ElementId obj)
        {
            return 0;
        }
    }

    public class EqualityComparerLintelLink : IEqualityComparer<Element>
    {
        public bool Equals(Element firstInstance, Element secondInstance)
        {
            return firstInstance != null && firstInstance.Id.Equals(secondInstance.Id);
        }

        public int GetHashCode(Element obj)
        {
            return 0;
        }
    }
}
