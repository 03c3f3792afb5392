using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Text;
namespace Ads
{
    public class AllAnnotationSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.CategoryType == CategoryType.Annotation
                   ||
                   el.Category.BuiltInCategory ==
                   BuiltInCategory.OST_DetailComponents;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

    }
    public class BeamSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class CeilingSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class CeilingTagsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class ColumnSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("U3RydWN0dXJhbCBDb2x1bW5z")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class CurtainMullionSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.BuiltInCategory == BuiltInCategory.OST_CurtainWallMullions;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class CurtainPanelSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.BuiltInCategory == BuiltInCategory.OST_CurtainWallPanels;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class DetailItemSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.BuiltInCategory == BuiltInCategory.OST_DetailComponents;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class DimensionsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("RGltZW5zaW9ucw==")));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class DoorsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("RG9vcnM=")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class DoorTagsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class FloorBeamColumnSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el is Floor ||
                    el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")))
                   || el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class FloorSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el is Floor;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class FloorTagsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class GenericAnnotationSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.BuiltInCategory == BuiltInCategory.OST_GenericAnnotation;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class GenericModelSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class GridsLevelsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("R3JpZHM=")))
                   ||
                   elem.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("TGV2ZWxz")));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class GridsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("R3JpZHM=")));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class ImportInstanceSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is ImportInstance;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class ListCategoriesSelectionFilter : ISelectionFilter
    {
        public List<Category> AllCategories { get; set; }
        public ListCategoriesSelectionFilter(List<Category> allCategories)
        {
            AllCategories = allCategories;
        }
        public bool AllowElement(Element el)
        {
            if (el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))))
            {
                if ((el as Wall)?.CurtainGrid == null)
                {
                    return true;
                }
            }

            foreach (Category category in AllCategories)
            {
                if (category.Name.Equals(el.Category.Name))
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class RailingSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.BuiltInCategory == BuiltInCategory.OST_StairsRailing;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class ReOrderSelectionFilter : ISelectionFilter
    {
        public string CategoryName { get; set; }
        public ReOrderSelectionFilter(string categoryName)
        {
            CategoryName = categoryName;
        }
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(CategoryName);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class RoofSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class RoomSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Rooms)
            {
                return true;
            }
            else return false;
        }
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
    public class RoomTagsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class TextNoteSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name == Encoding.UTF8.GetString(Convert.FromBase64String("VGV4dCBOb3Rlcw=="));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class WallBeamSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el is Wall ||
                   el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class WallColumnBeamSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return
                el is Wall || el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")))
                    || el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class WallColumnSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el is Wall || el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class WallSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el is Wall;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class WallTagsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class WindowsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class WindowTagsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element el)
        {
            return el.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
