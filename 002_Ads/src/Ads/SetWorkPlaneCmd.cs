/*
 * Lets the user pick faces one after another, making each picked face the active view's sketch
 * plane and showing it. In a 3D view it also turns the view to face that plane. Each pick commits
 * its own transaction, so earlier planes stay set if a later pick fails. The loop ends on Esc
 * during a pick, or on Enter, which hides the active work plane first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Text;
using System.Windows.Input;

namespace Ads
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class SetWorkPlaneCmd : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            using (AssemblyLoader assemblyLoader = new AssemblyLoader())
            {
                if (!LicenseUtils.HandleLicewowe(this.GetType().Name))
                    return Result.Cancelled;
                UIApplication uiapp = commandData.Application;
                UIDocument uidoc = uiapp.ActiveUIDocument;
                Document doc = uidoc.Document;

                // One Transaction object is reused: it is started again on each pass after the
                // previous commit or rollback.
                Transaction transaction = new Transaction(uidoc.Document, "This Active Work Plane");
                while (true)
                {
                    // Keyboard state is read only here, before the first pick and right after each
                    // pick returns. Enter is therefore seen only if it is held at that moment.
                    if (Keyboard.IsKeyDown(Key.Enter))
                    {
                        try
                        {
                            transaction.Start();
                            uidoc.ActiveView.HideActiveWorkPlane();
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // The loop breaks after this either way, so a failed hide leaves the
                            // work plane shown.
                            if (transaction.HasStarted())
                            {
                                transaction.RollBack();
                            }
                        }

                        break;
                    }

                    try
                    {
                        Reference reference = uidoc.Selection.PickObject(ObjectType.Face, AToolLanguage.GetString("faceSet"));

                        transaction.Start();

                        Element elem = doc.GetElement(reference);
                        // pface is null when the picked geometry is not a PlanarFace. The sketch
                        // plane is still created from the reference, and only the 3D reorientation
                        // is skipped.
                        PlanarFace pface = elem.GetGeometryObjectFromReference(reference) as PlanarFace;

                        SketchPlane skpPlane = SketchPlane.Create(doc, reference);
                        uidoc.ActiveView.SketchPlane = skpPlane;
                        uidoc.ActiveView.ShowActiveWorkPlane();

                        if (doc.ActiveView.ViewType == ViewType.ThreeD)
                        {
                            View3D v3d = doc.ActiveView as View3D;
                            // OrientTo takes the direction the view looks along, so the negated
                            // normal aims the camera at the face from its outward side.
                            if (v3d != null && pface != null)
                                v3d.OrientTo(-pface.FaceNormal);
                        }

                        uidoc.TargetViewInCurrentUiView(doc.ActiveView, false);
                        transaction.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Esc during PickObject throws this exception and ends the loop, leaving
                        // the last committed plane in place.
                        break;
                    }
                    catch
                    {
                        // Any other failure rolls back only this pass, and the loop asks for
                        // another face.
                        if (transaction.HasStarted())
                        {
                            transaction.RollBack();
                        }
                    }
                }
                LicenseUtils.HandleLicecrt(this.GetType().Name);
            }
            return Result.Succeeded;
        }
    }
}
