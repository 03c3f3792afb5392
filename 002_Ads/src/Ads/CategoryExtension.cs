/*
 * Wraps a Revit built-in category together with the document's Category object and that category's
 * name, all resolved once in the constructor.
 */
using Autodesk.Revit.DB;

namespace Ads
{
    public class CategoryExtension
    {
        public BuiltInCategory BuiltInCategory { get; set; }
        public Category Category { get; set; }
        public string Name { get; set; }

        public CategoryExtension(Document doc, BuiltInCategory builtInCategory)
        {
            Category = Category.GetCategory(doc, builtInCategory);
            Name = Category.Name;
            BuiltInCategory = builtInCategory;
        }
    }
}
