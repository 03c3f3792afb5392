using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>Tiles: the user picks one ATool tile; every tile of its family in the project is laid out over its
    /// room's floor as DirectShapes of the tile's size, joint and thickness, carrying the tile's parameters.</summary>
    public class CreateTitleViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;

        public CreateTitleViewModel(ExternalCommandData commandData)
        {
            UiDoc = commandData.Application.ActiveUIDocument;
            Doc = UiDoc.Document;
            try
            {
                var picked = Doc.GetElement(UiDoc.Selection.PickObject(ObjectType.Element)) as FamilyInstance;
                if (picked == null) return;
                var filter = new TileSelectionFilter(((ElementType)Doc.GetElement(picked.GetTypeId())).FamilyName);
                AllTitle = new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).Where(filter.AllowElement)
                    .Select(e => new CreateTitleExtension((FamilyInstance)e)).ToList();
                CreateTiles(AllTitle);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }

        public List<CreateTitleExtension> AllTitle { get; } = new List<CreateTitleExtension>();
        public List<DirectShape> Tiles { get; } = new List<DirectShape>();

        internal void CreateTiles(List<CreateTitleExtension> titles)
        {
            using (var trans = new Transaction(Doc, "Create tiles"))
            {
                trans.Start();
                foreach (var title in titles.Where(t => t.IsSelected && t.Room != null))
                {
                    var outline = title.Room.GetBoundaryCurve()[0].Select(c => c.GetEndPoint(0)).ToList();
                    var z = ((Doc.GetElement(title.Room.LevelId) as Level)?.Elevation ?? 0) + title.BaseOffset;
                    for (var x = outline.Min(p => p.X); x + title.Width / 2 < outline.Max(p => p.X); x += title.Width + title.Roang)
                    for (var y = outline.Min(p => p.Y); y + title.Height / 2 < outline.Max(p => p.Y); y += title.Height + title.Roang)
                    {
                        if (!Inside(outline, x + title.Width / 2, y + title.Height / 2)) continue;
                        var corners = new[] { new XYZ(x, y, z), new XYZ(x + title.Width, y, z),
                            new XYZ(x + title.Width, y + title.Height, z), new XYZ(x, y + title.Height, z) };
                        var loop = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList());
                        var tile = DirectShape.CreateElement(Doc, title.CategoryId);
                        tile.SetShape(new List<GeometryObject>
                            { GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, title.Thickness) });
                        tile.EditParameterFromExt(title);
                        Tiles.Add(tile);
                    }
                }
                trans.Commit();
            }
        }

        private static bool Inside(List<XYZ> polygon, double x, double y)
        {
            var inside = false;
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
                if (polygon[i].Y > y != polygon[j].Y > y
                    && x < (polygon[j].X - polygon[i].X) * (y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) + polygon[i].X)
                    inside = !inside;
            return inside;
        }
    }
}
