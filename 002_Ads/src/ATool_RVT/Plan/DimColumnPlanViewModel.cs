using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>
    /// Column dimensions in a plan (DimColumnPlanWindow): on each chosen side of each column, a dimension line at an
    /// offset across the column's faces and, when asked, the nearest grid parallel to them.
    /// </summary>
    public class DimColumnPlanViewModel : ViewModelBase
    {
        private readonly string _settingPath = Path.Combine(new AConstraint(null).SettingFolder, "DimColumnPlan.json");
        private readonly List<Element> _columns;
        public UIDocument UiDoc;
        public Document Doc;

        public List<DimensionType> AllDimTypes { get; }
        public DimensionType SelectedDimType { get; set; }
        public DimColumnSetting Setting { get; }

        public DimColumnPlanViewModel(UIDocument uiDoc, List<Element> columns)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            _columns = columns;
            AllDimTypes = new FilteredElementCollector(Doc).OfClass(typeof(DimensionType)).Cast<DimensionType>()
                .OrderBy(t => t.Name).ToList();
            Setting = File.Exists(_settingPath)
                ? new SettingRepository<DimColumnSetting>().GetSetting(_settingPath)
                : new DimColumnSetting { DimOffset = 500, IsDimGrid = true, IsBottom = true, IsLeft = true };
            SelectedDimType = AllDimTypes.FirstOrDefault(t => t.Name == Setting.SelectedDim) ?? AllDimTypes.FirstOrDefault();
        }

        /// <summary>Dimensions the columns on the chosen sides and keeps the settings.</summary>
        public List<Dimension> Run()
        {
            var dimensions = new List<Dimension>();
            using (var transaction = new Transaction(Doc, "Dim columns"))
            {
                transaction.Start();
                foreach (var column in _columns)
                {
                    var box = column.get_BoundingBox(Doc.ActiveView);
                    var offset = AUnitUtils.MmToFeet(Setting.DimOffset);
                    if (Setting.IsBottom) dimensions.Add(DimSide(column, XYZ.BasisX, box.Min.Y - offset));
                    if (Setting.IsTop) dimensions.Add(DimSide(column, XYZ.BasisX, box.Max.Y + offset));
                    if (Setting.IsLeft) dimensions.Add(DimSide(column, XYZ.BasisY, box.Min.X - offset));
                    if (Setting.IsRight) dimensions.Add(DimSide(column, XYZ.BasisY, box.Max.X + offset));
                }
                transaction.Commit();
            }
            Setting.SelectedDim = SelectedDimType?.Name;
            new SettingRepository<DimColumnSetting>().SaveSetting(Setting, _settingPath);
            return dimensions.Where(d => d != null).ToList();
        }

        /// <summary>A dimension measuring along `across`, on the line at `at` on the other axis.</summary>
        private Dimension DimSide(Element column, XYZ across, double at)
        {
            var along = XYZ.BasisZ.CrossProduct(across);
            var places = column.GetValidOpeningFaceReferences().Where(r => r.Direction.IsParallelTo(along))
                .Select(r => (r.Reference, Place: r.Line.Origin.DotProduct(across))).ToList();
            var grid = Setting.IsDimGrid ? Doc.GetNearestValidGrid(along, column.Center(Doc.ActiveView)) : null;
            if (grid != null) places.Add((new Reference(grid), grid.Curve.GetEndPoint(0).DotProduct(across)));
            places = places.OrderBy(p => p.Place).ToList();
            if (places.Count < 2) return null;
            var references = new ReferenceArray();
            foreach (var place in places) references.Append(place.Reference);
            XYZ Point(double place) => across * place + (XYZ.BasisX + XYZ.BasisY - across) * at;
            var line = Line.CreateBound(Point(places.First().Place), Point(places.Last().Place));
            return Doc.Create.NewDimension(Doc.ActiveView, line, references, SelectedDimType);
        }
    }
}
