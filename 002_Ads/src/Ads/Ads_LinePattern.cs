/*
 * Document extensions for line patterns and line styles. Patterns come back as element ids, either
 * all of them or the first whose pattern name matches. Line styles are read from the subcategories
 * of the Lines category, with several built-in bracketed styles filtered out, and each kept
 * subcategory is wrapped in LineStyleExtension with its name, id and projection graphics style.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class LinePatternUtils
    {
        public static List<ElementId> GetAllLinePatterns(this Document doc)
        {
            List<ElementId> linePatterns = new FilteredElementCollector(doc)
                .OfClass(typeof(LinePatternElement))
                .Cast<LinePatternElement>()
                .Select(x => x.Id)
                .ToList();

            return linePatterns;
        }

        public static ElementId GetLinePatternByName(this Document doc, string name)
        {
            try
            {
                // FirstOrDefault yields null when no pattern name matches, and any exception
                // during the query is also mapped to null.
                return new FilteredElementCollector(doc)
                    .OfClass(typeof(LinePatternElement))
                    .Cast<LinePatternElement>().Where(x => x.GetLinePattern().Name.Equals(name))
                    .Select(x => x.Id)
                    .FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        public static List<LineStyleExtension> GetAllLineStyles(this Document doc)
        {
            List<LineStyleExtension> lineStyles = new List<LineStyleExtension>();
            try
            {
                Category category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                CategoryNameMap collection = category.SubCategories;
                foreach (Category item in collection)
                {
                    // Six built-in subcategories are skipped, matched by exact, case-sensitive
                    // name.
                    if (!item.Name.Equals("<Room Separation>") && !item.Name.Equals("<Area Boundary>") &&
                        !item.Name.Equals("<Roof Cut>") && !item.Name.Equals("<Region Edge>") &&
                        !item.Name.Equals("<Sketch>") && !item.Name.Equals("<Cloud Revision>"))
                    {
                        lineStyles.Add(new LineStyleExtension(item));
                    }
                }

                return lineStyles.OrderBy(l => l.Name).ToList();
            }
            catch
            {
                // On failure the styles gathered so far are returned unsorted, so a caller can get
                // a partial list rather than an exception.
                return lineStyles;
            }
        }
    }

    public class LineStyleExtension
    {
        public string Name { get; set; }
        public ElementId Id { get; set; }
        public GraphicsStyle GraphicsStyle { get; set; }

        /// <summary>
        /// Reads the subcategory's projection graphics style, name and id at construction time.
        /// </summary>
        public LineStyleExtension(Category lineStyle)
        {
            GraphicsStyle = lineStyle.GetGraphicsStyle(GraphicsStyleType.Projection);
            Name = lineStyle.Name;
            Id = lineStyle.Id;
        }
    }
}
