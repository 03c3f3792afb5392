using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Text;

namespace Ads
{
    public class DoorAndWindowsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors || elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows || elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls || (elem as Wall)?.CurtainGrid != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class RvtLinkSelectionDoorFilter : ISelectionFilter
    {
        private Document Doc = null;
        public RvtLinkSelectionDoorFilter(Document document)
        {
            Doc = document;
        }

        public bool AllowElement(Element element)
        {
            return true;
        }

        public bool AllowReference(Reference reference, XYZ point)
        {
            RevitLinkInstance revitLinkInstance = Doc.GetElement(reference) as RevitLinkInstance;
            Document linkDocument = revitLinkInstance.GetLinkDocument();
            Element element = linkDocument.GetElement(reference.LinkedElementId);
            if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors || element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows || element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls || (element as Wall)?.CurtainGrid != null)
            {
                return true;
            }
            return false;
        }
    }
    public class RvtLinkSelectionWallFilter : ISelectionFilter
    {
        private Document Doc = null;
        public RvtLinkSelectionWallFilter(Document document)
        {
            Doc = document;
        }

        public bool AllowElement(Element element)
        {
            return true;
        }

        public bool AllowReference(Reference reference, XYZ point)
        {
            RevitLinkInstance revitLinkInstance = Doc.GetElement(reference) as RevitLinkInstance;
            Document linkDocument = revitLinkInstance.GetLinkDocument();
            Element element = linkDocument.GetElement(reference.LinkedElementId);
            if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
            {
                return true;
            }
            return false;
        }
    }
    public class WallSelectionLTFilter : ISelectionFilter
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
}
