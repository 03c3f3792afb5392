/*
 * Compares category wrappers by the name of their Revit category.
 */
using System.Collections.Generic;

namespace Ads
{
    public class ComparerCategoryExtension : IEqualityComparer<CategoryExtension>
    {
        public bool Equals(CategoryExtension x, CategoryExtension y)
        {
            // A null wrapper or a null category never compares equal, not even to another null.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;
            var categoryX = x.Category;
            var categoryY = y.Category;
            if (ReferenceEquals(categoryX, null) || ReferenceEquals(categoryY, null))
            {
                return false;
            }

            return categoryX.Name.Equals(categoryY.Name);
        }

        /// <summary>
        /// A constant hash puts every item in one bucket, so Equals alone decides equality.
        /// </summary>
        public int GetHashCode(CategoryExtension obj)
        {
            return 0;
        }
    }
}
