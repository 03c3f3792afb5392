/*
 * Selection filters for Revit picking, each answering the selection UI with a bool. One accepts
 * host elements whose category name equals one of three fixed strings, or walls that have a
 * curtain grid. Two accept every element at the element stage and make their real decision on the
 * reference: they resolve the link instance, open its linked document and test the linked
 * element's category. The last accepts any wall.
 */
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
            // Compares the category's display name against three Base64-decoded fixed strings, so
            // matching depends on the name text. The final clause accepts any wall with a non-null
            // CurtainGrid even when no name matches.
            return elem.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("UXXDoyBC4buLIHbDoCDEkOG7kyBuaOG7hXQ="))) || elem.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("VMaw4budbmcgY+G7rWEgVsOgIEJhbyBsxqFuZw=="))) || elem.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("VMaw4budbmcgxJDhurdjIEJp4buHdCBRdcOhbiDEkOG7kyBuaOG7hXQ="))) || (elem as Wall)?.CurtainGrid != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false means faces, edges and linked elements can never be picked with this
            // filter; only whole host elements can.
            return false;
        }
    }
    public class RvtLinkSelectionDoorFilter : ISelectionFilter
    {
        /// <summary>
        /// Host document, used to resolve a picked reference back to its RevitLinkInstance.
        /// </summary>
        private Document Doc = null;
        public RvtLinkSelectionDoorFilter(Document document)
        {
            Doc = document;
        }

        public bool AllowElement(Element element)
        {
            // Accepts everything so picking reaches AllowReference, where the actual test happens.
            return true;
        }

        public bool AllowReference(Reference reference, XYZ point)
        {
            // The reference's element id names the link instance in the host; GetLinkDocument
            // gives the linked model, and LinkedElementId locates the picked element inside it.
            RevitLinkInstance revitLinkInstance = Doc.GetElement(reference) as RevitLinkInstance;
            Document linkDocument = revitLinkInstance.GetLinkDocument();
            Element element = linkDocument.GetElement(reference.LinkedElementId);
            // The same three-name or curtain-grid test as
            // DoorAndWindowsSelectionFilter.AllowElement, applied to the linked element.
            if (element.Category.Name == Encoding.UTF8.GetString(Convert.FromBase64String("UXXDoyBC4buLIHbDoCDEkOG7kyBuaOG7hXQ=")) || element.Category.Name == Encoding.UTF8.GetString(Convert.FromBase64String("VMaw4budbmcgY+G7rWEgVsOgIEJhbyBsxqFuZw==")) || element.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("VMaw4budbmcgxJDhurdjIEJp4buHdCBRdcOhbiDEkOG7kyBuaOG7hXQ="))) || (element as Wall)?.CurtainGrid != null)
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
            // Accepts only the third category name used by the other filters; there is no
            // curtain-grid clause here.
            if (element.Category.Name == Encoding.UTF8.GetString(Convert.FromBase64String("VMaw4budbmcgxJDhurdjIEJp4buHdCBRdcOhbiDEkOG7kyBuaOG7hXQ=")))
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
            // Any Wall passes, curtain walls included; AllowReference blocks sub-element picks.
            return el is Wall;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
