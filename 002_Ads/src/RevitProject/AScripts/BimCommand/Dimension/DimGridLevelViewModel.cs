using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>
    /// Grid and level dimensions (DimGridLevelWindow): auto dimensions each group of parallel grids of a plan view;
    /// manual dimensions the grids or levels the user picks, on a line through the point he picks next.
    /// </summary>
    public class DimGridLevelViewModel : ViewModelBase
    {
        private readonly string _settingPath = Path.Combine(new AConstraint(null).SettingFolder, "DimGridLevel.json");
        public UIDocument UiDoc;
        public Document Doc;

        public List<DimensionType> AllDimTypes { get; }
        public DimensionType SelectedDimType { get; set; }
        public bool IsAuto { get; set; }
        public bool IsManual { get; set; }
        public bool IsAutoDistance { get; set; }

        /// <summary>Distance (mm) from the grid ends to the dimension line.</summary>
        public double Offset { get; set; }

        public DimGridLevelViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            AllDimTypes = new FilteredElementCollector(Doc).OfClass(typeof(DimensionType)).Cast<DimensionType>()
                .OrderBy(t => t.Name).ToList();
            var setting = new SettingRepository<SettingDimTrucTiep>().GetSetting(_settingPath);
            IsAuto = setting.IsAuto || !setting.IsManual;
            IsManual = !IsAuto;
            IsAutoDistance = setting.IsAutoDistance;
            Offset = setting.Offset > 0 ? setting.Offset : 1000;
            SelectedDimType = AllDimTypes.FirstOrDefault(t => t.Name == setting.SelectedDimType) ?? AllDimTypes.FirstOrDefault();
        }

        private double OffsetFeet(View view) => AUnitUtils.MmToFeet(IsAutoDistance ? 10.0 * view.Scale : Offset);

        /// <summary>One dimension for each group of parallel grids of the view, beyond the grid ends.</summary>
        public List<Dimension> RunDimension(View view)
        {
            var dimensions = new List<Dimension>();
            var grids = new FilteredElementCollector(Doc, view.Id).OfCategory(BuiltInCategory.OST_Grids)
                .WhereElementIsNotElementType().OfType<Grid>().Where(g => g.Curve is Line).ToList();
            using (var transaction = new Transaction(Doc, "Dim grids"))
            {
                transaction.Start();
                foreach (var group in grids.GroupBy(g => g, new GridDirectionComparer()).Where(g => g.Count() > 1))
                {
                    var direction = ((Line)group.Key.Curve).Direction;
                    var across = XYZ.BasisZ.CrossProduct(direction);
                    var sorted = group.OrderBy(g => g.Curve.GetEndPoint(0).DotProduct(across)).ToList();
                    var end = sorted.SelectMany(g => new[] { g.Curve.GetEndPoint(0), g.Curve.GetEndPoint(1) })
                        .Max(p => p.DotProduct(direction)) + OffsetFeet(view);
                    XYZ At(Grid grid)
                    {
                        var point = grid.Curve.GetEndPoint(0);
                        return point + direction * (end - point.DotProduct(direction));
                    }
                    dimensions.Add(CreateDimension(view, sorted, Line.CreateBound(At(sorted.First()), At(sorted.Last()))));
                }
                transaction.Commit();
            }
            return dimensions;
        }

        /// <summary>Manual: the user picks grids or levels, then the point the dimension line passes through.</summary>
        public void BeforeRunDimension()
        {
            try
            {
                var elements = UiDoc.Selection.PickObjects(ObjectType.Element, new GridsLevelsSelectionFilter(), "Chọn trục hoặc cao độ")
                    .Select(r => Doc.GetElement(r)).ToList();
                var point = UiDoc.Selection.PickPoint("Chọn vị trí đường dim");
                var view = Doc.ActiveView;
                var grid = elements.OfType<Grid>().FirstOrDefault();
                var direction = grid != null ? XYZ.BasisZ.CrossProduct(((Line)grid.Curve).Direction) : XYZ.BasisZ;
                using (var transaction = new Transaction(Doc, "Dim grids levels"))
                {
                    transaction.Start();
                    CreateDimension(view, elements, Line.CreateBound(point, point + direction));
                    transaction.Commit();
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }

        public void AfterRunDimension()
        {
            new SettingRepository<SettingDimTrucTiep>().SaveSetting(
                new SettingDimTrucTiep(IsAuto, Offset, IsManual, SelectedDimType?.Name, IsAuto, IsManual, IsAutoDistance), _settingPath);
        }

        private Dimension CreateDimension(View view, IEnumerable<Element> elements, Line line)
        {
            var references = new ReferenceArray();
            foreach (var element in elements) references.Append(new Reference(element));
            return Doc.Create.NewDimension(view, line, references, SelectedDimType);
        }
    }
}
