using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>Lintels over the picked doors and windows (host model or a link), each a beam of the type whose
    /// "b" equals the host wall's core width, along the opening widened by the extension at each end.</summary>
    public class TaoLanhToViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;

        public TaoLanhToViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            AllFamilySymbol = new FilteredElementCollector(Doc).WhereElementIsElementType()
                .OfCategory(BuiltInCategory.OST_StructuralFraming).Cast<FamilySymbol>().ToList();
        }

        public List<FamilySymbol> AllFamilySymbol { get; }
        public SettingLintel Setting { get; set; } = new SettingLintel(0, "", false, "0");

        internal void Run()
        {
            try
            {
                if (!Setting.IsLinkChecked)
                {
                    var openings = UiDoc.Selection.PickObjects(ObjectType.Element, new DoorAndWindowsSelectionFilter())
                        .Select(r => Doc.GetElement(r)).OfType<FamilyInstance>().ToList();
                    CreateLintels(openings, null);
                    return;
                }
                var references = UiDoc.Selection.PickObjects(ObjectType.LinkedElement, new RvtLinkSelectionDoorFilter(Doc));
                var link = Doc.GetElement(references.First()) as RevitLinkInstance;
                var linkDoc = link.GetLinkDocument();
                CreateLintels(references.Select(r => linkDoc.GetElement(r.LinkedElementId)).OfType<FamilyInstance>().ToList(),
                    link.GetTotalTransform());
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }

        /// <summary>One lintel over each opening; the transform is the link's, null in the host model.</summary>
        internal List<FamilyInstance> CreateLintels(List<FamilyInstance> openings, Transform transform)
        {
            var lintels = new List<FamilyInstance>();
            var extension = AUnitUtils.MmToFeet(Convert.ToDouble(Setting.Extension));
            using (var trans = new Transaction(Doc, "Tạo lanh tô"))
            {
                trans.Start();
                foreach (var opening in openings)
                {
                    if (!(opening.Host is Wall wall) || !(wall.Location is LocationCurve wallLine)) continue;
                    var direction = (wallLine.Curve.GetEndPoint(1) - wallLine.Curve.GetEndPoint(0)).Normalize();
                    var center = ((LocationPoint)opening.Location).Point;
                    var half = opening.Symbol.LookupParameter("Width").AsDouble() / 2 + extension;
                    var line = Line.CreateBound(new XYZ(center.X, center.Y, 0) - direction * half,
                        new XYZ(center.X, center.Y, 0) + direction * half);
                    var head = opening.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).AsDouble()
                               + opening.Symbol.LookupParameter("Height").AsDouble();
                    var symbol = LintelLib.GetFamilySymbol(wall, AllFamilySymbol);
                    var level = opening.Document.GetElement(opening.LevelId) as Level;
                    if (transform == null)
                    {
                        lintels.Add(LintelLib.CreateLintelBeam(Doc, line, symbol, level, head, wall));
                        continue;
                    }
                    var hostLevel = new FilteredElementCollector(Doc).OfClass(typeof(Level)).Cast<Level>()
                        .FirstOrDefault(l => l.Elevation.Equals(level.Elevation));
                    lintels.Add(LintelLib.CreateLintelBeamLink(Doc, line, symbol, hostLevel, head, wall, false, transform));
                }
                trans.Commit();
            }
            return lintels;
        }
    }
}
