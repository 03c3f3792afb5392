/*
 * Lets the user pick walls and structural framing one after another and switch the join at the
 * nearer end of each one. Execute checks the license and then runs CapturePick, which sends each
 * pick to AllowJoin when left Shift is held and to NotAllowJoin otherwise. One Transaction object
 * is shared by all three methods. The join methods start and commit it, and then CapturePick
 * starts it again to place a text note at the pick point. That note transaction stays open until
 * the next pick, a cancel or Escape rolls it back, so join changes persist and notes do not.
 */
using System;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class DissallowJoinCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            Document doc = uiDoc.Document;
            using (new AssemblyLoader())
            {
                // If the license check for this command name fails, Execute returns Failed before
                // any picking, and the usage check after picking runs only on the success path.
                var check = LicenseUtils.ValidateLicense(GetType().Name);
                if (!check)
                {
                    return Result.Failed;
                }
                
                CapturePick(uiDoc, doc);
                LicenseUtils.CheckStatusFormDataFileUsage(GetType().Name);
                return Result.Succeeded;
            }
        }

        /// <summary>
        /// The loop ends when the user cancels the pick, presses Escape after a pick, or a
        /// non-cancel error occurs while no transaction is open. Join changes from every pass are
        /// committed, while only the current pass's note is pending when the loop ends.
        /// </summary>
        internal void CapturePick(UIDocument uiDoc, Document doc)
        {
            var isPicking = true;
            var transaction = new Transaction(doc);
            while (isPicking)
            {
                var point = new XYZ();
                var noteText = "";
                try
                {
                    // PickObject only accepts what WallBeamSelectionFilter allows and throws
                    // OperationCanceledException when the user cancels, which the first catch
                    // turns into a loop exit.
                    var selEle = uiDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element,new WallBeamSelectionFilter(), AToolLanguage.GetString("DissallowJoin.MessSelectOneWallOrBeam"));
                    var pickPoint = selEle.GlobalPoint;
                    point = pickPoint;
                    var element = uiDoc.Document.GetElement(selEle);
                    // The open transaction here holds the previous pass's note, and rolling it
                    // back removes that note. It also frees the shared Transaction, which
                    // AllowJoin and NotAllowJoin must be able to start.
                    if (transaction.HasStarted())
                    {
                        transaction.RollBack();
                    }

                    // Shift is read when PickObject returns, so the key must be held at the moment
                    // of the click to switch from disallowing to allowing.
                    if (Keyboard.IsKeyDown(Key.LeftShift))
                    {
                        AllowJoin(transaction, element, pickPoint);
                        noteText = "DissallowJoin.MessAllowJoin";
                    }
                    else
                    {
                        NotAllowJoin(transaction, element, pickPoint);
                        noteText = "DissallowJoin.MessNotAllowJoin";
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    if (transaction.HasStarted())
                    {
                        transaction.RollBack();
                    }

                    break;
                }
                catch
                {
                    if (transaction.HasStarted())
                    {
                        transaction.RollBack();
                        continue;
                    }
                    break;
                }

                // This restarts the shared transaction to place a note at the pick point using the
                // first type from GetAllTextNoteTypes, and this method never commits it.
                transaction.Start("Create NoteText");
                TextNote.Create(uiDoc.Document, doc.ActiveView.Id, point, noteText,
                    FamilySymbolUtils.GetAllTextNoteTypes(uiDoc.Document).First().Id);
                // Regenerate makes the uncommitted note visible while the next PickObject waits.
                doc.Regenerate();

                // Escape is only sampled here, right after a note is placed, and rolling back
                // discards that note before leaving.
                if (Keyboard.IsKeyDown(Key.Escape))
                {
                    if (transaction.HasStarted())
                    {
                        transaction.RollBack();
                    }

                    isPicking = false;
                    break;
                }
            }
        }

        /// <summary>
        /// The method starts and commits the shared transaction itself, so the caller must not have
        /// it started. It chooses the curve end nearer the pick point. For a wall from (0,0,0) to
        /// (10,0,0) picked at (3,0,0), the distances are 3 and 7, so end 0 is disallowed, and equal
        /// distances choose end 1. A join is only disallowed where it is currently allowed.
        /// </summary>
        internal void NotAllowJoin(Transaction transaction, Element element, XYZ point)
        {
            transaction.Start("Allow Join");
            try
            {
                if (element is Wall)
                {
                    var wall = element as Wall;
                    var lc = wall?.Location as LocationCurve;
                    var firstPoint = lc?.Curve.GetEndPoint(0);
                    var endPoint = lc?.Curve.GetEndPoint(1);
                    var distanceFirstPoint = point.DistanceTo(firstPoint);
                    var distanceEndPoint = point.DistanceTo(endPoint);
                    if (distanceFirstPoint < distanceEndPoint)
                    {
                        var isAllow = WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
                        if (isAllow)
                        {
                            WallUtils.DisallowWallJoinAtEnd(wall, 0);
                        }
                    }
                    else
                    {
                        var isAllow = WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
                        if (isAllow)
                        {
                            WallUtils.DisallowWallJoinAtEnd(wall, 1);
                        }
                    }
                }

                // Framing is recognised only when the category name equals the label returned by
                // AToolLanguage, and the element is then treated as a FamilyInstance.
                if (element.Category.Name.Equals(AToolLanguage.GetString("DissallowJoin.LabelStructuralFrame")))
                {
                    var beam = element as FamilyInstance;
                    var lc = beam?.Location as LocationCurve;
                    var firstPoint = lc?.Curve.GetEndPoint(0);
                    var endPoint = lc?.Curve.GetEndPoint(1);
                    var distanceFirstPoint = point.DistanceTo(firstPoint);
                    var distanceEndPoint = point.DistanceTo(endPoint);
                    if (distanceFirstPoint < distanceEndPoint)
                    {
                        var isAllow = StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 0);
                        if (isAllow)
                        {
                            StructuralFramingUtils.DisallowJoinAtEnd(beam, 0);
                        }
                    }
                    else
                    {
                        var isAllow = StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 1);
                        if (isAllow)
                        {
                            StructuralFramingUtils.DisallowJoinAtEnd(beam, 1);
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }
            
            // Commit runs even when a Revit call above threw, because the catch swallows the
            // error. This closes the transaction before CapturePick starts it again for the note.
            transaction.Commit();
        }

        /// <summary>
        /// AllowJoin mirrors NotAllowJoin. It makes the same nearer-end choice, with ties going to
        /// end 1, and only allows a join at an end where it is currently disallowed.
        /// </summary>
        internal void AllowJoin(Transaction transaction, Element element, XYZ point)
        {
            transaction.Start("Allow Join");
            try
            {
                if (element is Wall)
                {
                    var wall = element as Wall;
                    var lc = wall?.Location as LocationCurve;
                    var firstPoint = lc?.Curve.GetEndPoint(0);
                    var endPoint = lc?.Curve.GetEndPoint(1);
                    var distanceFirstPoint = point.DistanceTo(firstPoint);
                    var distanceEndPoint = point.DistanceTo(endPoint);
                    if (distanceFirstPoint < distanceEndPoint)
                    {
                        var isAllow = WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
                        if (!isAllow)
                        {
                            WallUtils.AllowWallJoinAtEnd(wall, 0);
                        }
                    }
                    else
                    {
                        var isAllow = WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
                        if (!isAllow)
                        {
                            WallUtils.AllowWallJoinAtEnd(wall, 1);
                        }
                    }
                }

                if (element.Category.Name.Equals(AToolLanguage.GetString("DissallowJoin.LabelStructuralFrame")))
                {
                    var beam = element as FamilyInstance;
                    var lc = beam?.Location as LocationCurve;
                    var firstPoint = lc?.Curve.GetEndPoint(0);
                    var endPoint = lc?.Curve.GetEndPoint(1);
                    var distanceFirstPoint = point.DistanceTo(firstPoint);
                    var distanceEndPoint = point.DistanceTo(endPoint);
                    if (distanceFirstPoint < distanceEndPoint)
                    {
                        var isAllow = StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 0);
                        if (!isAllow)
                        {
                            StructuralFramingUtils.AllowJoinAtEnd(beam, 0);
                        }
                    }
                    else
                    {
                        var isAllow = StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 1);
                        if (!isAllow)
                        {
                            StructuralFramingUtils.AllowJoinAtEnd(beam, 1);
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }
            
            transaction.Commit();
        }
    }

    public class EqualityComparerCategory : System.Collections.Generic.IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            // Equality reads Category.Name on both elements, so callers must pass elements whose
            // Category is not null.
            return x.Category.Name.Equals(y.Category.Name);
        }

        public int GetHashCode(Element obj)
        {
            // Every element gets the same hash, so Distinct falls back to Equals against each
            // element kept so far and keeps the first element of each category name.
            return 0;
        }
    }
}
