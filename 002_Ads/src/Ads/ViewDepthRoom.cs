/*
 * Shades the model elements of each room in the active view by how far they are from the view: the
 * nearest are drawn darkest, the rest get lighter greys, and the farthest is made halftone.
 * Execute checks the license and rejects some view types. It then opens one transaction, gets the
 * rooms and their elements from LibViewDepth, and passes each room's elements to ViewDepth.
 * ViewDepth measures each element's bounding-box centre against the view origin and direction,
 * sorts by that distance, and writes per-element graphic overrides to the active view, using
 * NewColor for the grey ramp.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using static Ads.ViewDepthRoom;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Structure;
using System.Windows;
using Document = Autodesk.Revit.DB.Document;
using Color = Autodesk.Revit.DB.Color;

namespace Ads
{
    /// <summary>
    /// Manual mode means the command must start its own Transaction before SetElementOverrides can
    /// change the view, which Execute does around the room loop.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ViewDepthRoom : IExternalCommand
    {
        /// <summary>
        /// Holds the rooms found by the current run; Execute reassigns it each time, so nothing
        /// carries over between runs.
        /// </summary>
        private List<Room> AllRooms { get; set; } = new List<Room>();
        /// <summary>
        /// Assigned from the document's active view at the start of Execute; ViewDepth reads its
        /// origin and direction and writes overrides to it, so it must be set before ViewDepth
        /// runs.
        /// </summary>
        internal View activeView { get; set; }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // A failed license check ends the command with Failed before the document is touched.
            if (!LicenseUtils.CheckCommandLicense(GetType().Name)) return Result.Failed;
            var uiapp = commandData.Application;
            var uidoc = uiapp.ActiveUIDocument;
            var doc = uidoc.Document;
            activeView = doc.ActiveView;

            // True when the view type is one of the seven listed types or a Legend; such views get
            // a warning and the command ends as Succeeded with nothing changed, while other types,
            // for example sections and elevations, continue.
            if (!(activeView.ViewType != ViewType.AreaPlan &&
                activeView.ViewType != ViewType.CeilingPlan &&
                activeView.ViewType != ViewType.DraftingView &&
                activeView.ViewType != ViewType.DrawingSheet &&
                activeView.ViewType != ViewType.FloorPlan &&
                activeView.ViewType != ViewType.ThreeD &&
                activeView.ViewType != ViewType.ColumnSchedule) ||
                activeView.ViewType == ViewType.Legend)
            {

                System.Windows.MessageBox.Show($"{Encoding.UTF8.GetString(Convert.FromBase64String("Q8OpIHRow6ogw6FwIGThu6VuZyBsZW5oIHRyw6puIGzhu4dua2jDtGkgdMhuZyDEkeG7mSBzw6J1IGhheSBwaGluICAh"))} {activeView.ViewType.ToString()} {Encoding.UTF8.GetString(Convert.FromBase64String("Cmhvw6xuaCAzRCAsIG1iYW4gdmnDqm4gY2h111hjIEEuIFRoYcq8bmggw50goYigcMOgY2gga2jDtG5nIMSRxrDhu6NjIMSRbyBsw6puICBUaeG6pHAgdMOqbyEh"))}",
                    $"JalreBex Tools", MessageBoxButton.OK, MessageBoxImage.Warning);
                return Result.Succeeded;
            }

            using (var ts = new Transaction(doc))
            {
                ts.Start($"{Encoding.UTF8.GetString(Convert.FromBase64String("VGhheSDEkeG7lWkgxJHhu5kgc8OidSBob+G6t2MgdOG6r3QgLyBixbDhu5tj"))}");
                AllRooms = LibViewDepth.GetAllRooms(doc);
                foreach (var room in AllRooms)
                {
                    try
                    {
                        // Each room is ranked on its own, so the grey ramp spans one room's
                        // elements rather than the whole model; an exception for one room is
                        // swallowed and the loop goes on. If an element is returned for several
                        // rooms, the override from the last room processed stays, because each
                        // SetElementOverrides call replaces that element's earlier overrides.
                        var listElements = LibViewDepth.GetElementsInRoom(doc, room);
                        ViewDepth(doc, listElements);
                    }
                    catch {  }
                }
                // The overrides for all rooms are committed together as a single undo step.
                ts.Commit();
            }
            // Usage is recorded only after the pass completes; the early returns skip it.
            LicenseUtils.SaveUsageAfterCommand(GetType().Name);
            return Result.Succeeded;
        }

        /// <summary>
        /// Keeps the elements that have a bounding box in the active view, orders them by distance
        /// from the view, then makes the farthest halftone and colours the projection lines of the
        /// rest from black toward grey.
        /// </summary>
        private void ViewDepth(Document doc, List<Element> listElements)
        {
            // eyeDir holds the view origin, a point, and upDir the view direction; both go to
            // LengthToPlane.
            var eyeDir = activeView.Origin;
            var upDir = activeView.ViewDirection;
            var DepthOverrideModels = new List<DepthOverrideModel>();
            foreach (Element e in listElements)
            {
                // Excludes elements with no category, those whose category id is in the annotation
                // set, and four categories matched by name; Category.Name follows the Revit
                // language, so those name tests only match when the names are exactly these
                // strings.
                if (e.Category != null &&
                   !LibViewDepth.GetAnnotationCategories().Contains(e.Category.Id.IntegerValue) &&
                   !e.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("RMOzIHRiw6BvIA==")))
                   && !e.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("VHLhuqduIG5ow6AgdOG6p25n")))
                  && !e.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("QsOqIHRow7tjIMSV4bqhaSBkxrDGoW5n"))) &&
                  !e.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("Q+G6p24gdGhhbmc="))))
                {
                    // An element with no bounding box for this view gets no override.
                    BoundingBoxXYZ box = e.get_BoundingBox(activeView);
                    if (box != null)
                    {
                        try
                        {
                            XYZ locPoint = LibViewDepth.GetMidPoint(box);
                            // Taking the absolute value ranks elements only by the size of the
                            // returned offset, whatever its sign.
                            double length = Math.Abs(LibViewDepth.LengthToPlane(eyeDir, upDir, locPoint));
                            DepthOverrideModels.Add(new DepthOverrideModel(e, length));
                        }
                        catch (Exception ex)
                        {
                            // A failure while measuring drops only that element.
                            continue;
                        }
                    }
                }
            }
            // The ascending sort puts the nearest element first; List.Sort is not stable, so
            // elements at equal distance may end up in any order.
            DepthOverrideModels.Sort(Comparison);
            // number is the count minus one, which is how many elements get a colour, so i runs
            // from 1 up to number.
            var number = DepthOverrideModels.Count - 1;
            int i = 1;
            foreach (var model in DepthOverrideModels)
            {
                var overrideGraphicSettings = new OverrideGraphicSettings();
                // Only the last element after sorting, the farthest, is made halftone instead of
                // coloured; with a single element that one is halftone. On an empty list the loop
                // body never runs, so Last() is not reached.
                if (model == DepthOverrideModels.Last())
                {
                    overrideGraphicSettings.SetHalftone(true);
                }
                else
                {
                    var color = NewColor(number, i);
                    overrideGraphicSettings.SetProjectionLineColor(color);
                    // Cut lines are forced to black for each coloured element, so only projection
                    // lines carry the ramp.
                    overrideGraphicSettings.SetCutLineColor(new Color((byte)0, (byte)0, (byte)0));
                    i = i + 1;
                }
                try
                {
                    // A failed override is ignored; that element keeps its look while the rest are
                    // still processed.
                    activeView.SetElementOverrides(model.RvtElement.Id, overrideGraphicSettings);
                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// Orders models by Distance, smallest first.
        /// </summary>
        private int Comparison(DepthOverrideModel x, DepthOverrideModel y)
        {
            return x.Distance.CompareTo(y.Distance);
        }

        /// <summary>
        /// Each channel is black's 0 plus floor(170 / n × (i − 1)). With n = 4, i = 1 gives 0, i =
        /// 2 gives 42 from 42.5, i = 3 gives 85 and i = 4 gives 127, so nearer elements are darker
        /// and no channel reaches 170. It is only called when there are at least two elements, so n
        /// is at least 1.
        /// </summary>
        private Color NewColor(double n, double i)
        {
            var _colors = System.Drawing.Color.Black;
            var _r = Convert.ToByte(_colors.R + Convert.ToInt32(Math.Floor(Convert.ToDecimal((170 - _colors.R) / n * (i - 1)))));
            var _g = Convert.ToByte(_colors.G + Convert.ToInt32(Math.Floor(Convert.ToDecimal((170 - _colors.G) / n * (i - 1)))));
            var _b = Convert.ToByte(_colors.B + Convert.ToInt32(Math.Floor(Convert.ToDecimal((170 - _colors.B) / n * (i - 1)))));
            return new Color(_r, _g, _b);
        }
    }
}
