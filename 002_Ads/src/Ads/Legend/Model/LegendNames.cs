using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>Values of the "ID" parameter and family names of the legend template's annotation types.</summary>
    public static class AllDoorTypeMarkName
    {
        public const string Legend = "ItemIdDoorLegend";
        public const string UpperFrame = "ADS_DoorLegend_Upper";
        public const string LowerFrame = "ADS_DoorLegend_Lower";
        public const string Parameters = "ADS_DoorLegend_Parameters";
    }

    /// <summary>The legend view of the template that each door/window legend duplicates.</summary>
    public static class DraftingViewName
    {
        public const string DoorLegend = "ADS_DoorLegend";
    }

    public static class HiddenParameterNames
    {
        public const string ItemIdParameterName = "ADS_ItemId";
    }

    /// <summary>Texts of the door/window legend window.</summary>
    public static class Tab2Component
    {
        public const string chmTabDoorWinLegend2 = "Legend cửa";
    }

    public static class LegendComponent
    {
        public const string nhChuaChonSongCua = "Chưa chọn cửa nào.";
        public const string nhHoanThanhTaoLegendCua = "Đã tạo xong legend cửa.";
        public const string iroTransactionGroupLegend = "Đã huỷ các legend chưa tạo xong.";
        public const string nhDaHuyTao = "Đã huỷ tạo.";
        public const string nhDaHuyTaoLegend = "Đã huỷ tạo legend.";
    }

    /// <summary>On copy from the template, types whose names the project already holds keep the project's type.</summary>
    public class HideAndAcceptDuplicateTypeNamesHandler : IDuplicateTypeNamesHandler
    {
        public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args) => DuplicateTypeAction.UseDestinationTypes;
    }

    public static class DoorsAndWindowsUtils
    {
        /// <summary>The door and window instances of the project (or of the active view only).</summary>
        public static List<Element> GetAllDoorAndWindows(Document doc, bool inActiveView)
        {
            var collector = inActiveView ? new FilteredElementCollector(doc, doc.ActiveView.Id) : new FilteredElementCollector(doc);
            return collector.OfClass(typeof(FamilyInstance))
                .WherePasses(new ElementMulticategoryFilter(new List<BuiltInCategory> { BuiltInCategory.OST_Doors, BuiltInCategory.OST_Windows }))
                .ToElements().ToList();
        }
    }

    public static class DimensionsUtils
    {
        public static List<DimensionType> GetAllDimType(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(DimensionType)).Cast<DimensionType>().ToList();
    }
}
