using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>
    /// Door detailing (Triển khai cửa): the doors of the model, the views to create for each, and the options of the
    /// window (scale, break, tag, dimension, legend, sheet with a prefix). TaoCuaTrienKhai makes one door's assembly,
    /// its detail views and its sheet; the progress window calls it door by door.
    /// </summary>
    public class TrienKhaiCuaViewModel : ViewModelBase
    {
        public static readonly string[] ViewTypes =
        {
            "mặt bằng sàn", "Phối cảnh tổng quan", "trắc diện ngang", "trắc diện dọc nhỏ", "trắc diện dọc nhỏ 2",
            "trắc diện lớn", "trắc diện lớn 2", "viewType8", "viewType9", "viewType10", "backGround", "schedule", "viewType13"
        };

        private const string ScaleCustom = "Tự";
        private static string SettingPath => Path.Combine(new AConstraint().SettingFolder, "TrienKhaiCuaSetting.json");

        public UIDocument UiDoc { get; }
        public Document Doc { get; }
        public ObservableCollection<CuaTrienKhaiExtension> AllCuaTrienKhai { get; }
        public List<AssemblyViewToCreateExtension> AllViewTypeToCreate { get; }
        public List<string> AllScale { get; } = new List<string> { "1:5", "1:10", "1:20", "1:25", "1:50", ScaleCustom };
        public string SelectedScale { get; set; }
        public string SelectedCustomScale { get => _customScale; set { _customScale = value; OnPropertyChanged(); } }
        public bool TaoBreak { get; set; }
        public bool TaoTag { get; set; }
        public bool TaoDim { get; set; }
        public bool TaoLegend { get; set; }
        public bool TaoSheet { get; set; }
        public List<string> AllBreakType { get; private set; }
        public string SelectedBreakType { get; set; }
        public List<string> AllFamilyTagType { get; } = new List<string> { "Tag cửa", "Tag cửa chi tiết", "Tag phụ kiện" };
        public List<string> AllDoorTag { get; private set; }
        public string SelectedFamilyTagType { get => _tagType; set { _tagType = value; OnPropertyChanged(); } }
        public List<string> AllDimType { get; }
        public string SelectedDimType { get; set; }
        public List<string> AllLegend { get; }
        public string SelectedLegend { get; set; }
        public List<string> AllTitleBlock { get; }
        public string SelectedTitleBlock { get; set; }
        public string TienToSheet { get; set; } = "";
        public string VdMinhHoaTienToSheet { get => _vdTienTo; set { _vdTienTo = value; OnPropertyChanged(); } }
        public string SelectedViewsPlan { get; set; }
        public List<ElementId> AllDoorError { get; set; } = new List<ElementId>();
        public bool CheckClose { get; set; }
        public XYZ PointStartWall { get; set; }
        public string Notification { get => _notification; set { _notification = value; OnPropertyChanged(); } }
        public double Percent { get => _percent; set { _percent = value; OnPropertyChanged(); } }

        public TrienKhaiCuaViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            AllCuaTrienKhai = new ObservableCollection<CuaTrienKhaiExtension>(new FilteredElementCollector(Doc)
                .OfCategory(BuiltInCategory.OST_Doors).WhereElementIsNotElementType().OfType<FamilyInstance>()
                .Select(d => new CuaTrienKhaiExtension(Doc, d)).OrderBy(c => c.TypeMark));
            AllViewTypeToCreate = ViewTypes.Select(v => new AssemblyViewToCreateExtension(Doc, v)).ToList();
            AllDimType = Names(new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_Dimensions).WhereElementIsElementType());
            AllLegend = Names(new FilteredElementCollector(Doc).OfClass(typeof(View)).Cast<View>().Where(v => v.ViewType == ViewType.Legend && !v.IsTemplate));
            AllTitleBlock = Names(new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_TitleBlocks).WhereElementIsElementType());
            SelectedViewsPlan = Doc.ActiveView?.Name;
            ReLoadTagType();

            var setting = new SettingRepository<TrienKhaiCuaSetting>().GetSetting(SettingPath);
            SelectedScale = AllScale.Contains(setting.ViewScale) ? setting.ViewScale : AllScale[2];
            SelectedCustomScale = setting.ViewScaleCustom ?? SelectedScale.Replace("1:", "");
            TaoBreak = setting.CheckCutSymbol;
            TaoTag = setting.CheckTag;
            TaoDim = setting.CheckDim;
            TaoLegend = setting.CheckLegend;
            TaoSheet = setting.CheckSheet;
            TienToSheet = setting.Prefix ?? "";
            SelectedDimType = AllDimType.Contains(setting.SelectedDim) ? setting.SelectedDim : AllDimType.FirstOrDefault();
            SelectedLegend = AllLegend.Contains(setting.SelectedLegend) ? setting.SelectedLegend : AllLegend.FirstOrDefault();
            SelectedTitleBlock = AllTitleBlock.Contains(setting.SelectedTitleblock) ? setting.SelectedTitleblock : AllTitleBlock.FirstOrDefault();
        }

        private static List<string> Names(IEnumerable<Element> elements) => elements.Select(e => e.Name).Distinct().ToList();

        /// <summary>The break (detail component) and door tag types, read again after families were loaded.</summary>
        public void ReLoadTagType()
        {
            AllBreakType = Names(new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_DetailComponents).WhereElementIsElementType());
            SelectedBreakType ??= AllBreakType.FirstOrDefault();
            AllDoorTag = Names(new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_DoorTags).WhereElementIsElementType());
            SelectedFamilyTagType ??= AllFamilyTagType[0];
            OnPropertyChanged(nameof(AllBreakType));
        }

        private IEnumerable<CuaTrienKhaiExtension> SelectedDoors => AllCuaTrienKhai.Where(c => c.IsSelected);

        public bool KiemTraDoiTuongMaHa() => Check(SelectedDoors.All(c => !string.IsNullOrWhiteSpace(c.TypeMark)),
            "Có cửa chưa có Type Mark.");

        public bool KiemTraDoiTuongSoCuaI() => Check(SelectedDoors.Any(), "Chưa chọn cửa nào.");

        public bool KiemTraDoiTuongTienToView()
        {
            var names = AllViewTypeToCreate.Where(v => v.IsSelected).Select(v => v.Name).ToList();
            return Check(names.Count > 0 && names.All(n => !string.IsNullOrWhiteSpace(n)) && names.Distinct().Count() == names.Count,
                "Chọn ít nhất một view, tên view không được trống hoặc trùng.");
        }

        public bool KiemTraTaoBreak() => Check(!TaoBreak || SelectedBreakType != null, "Chưa chọn loại break.");
        public bool KiemTraTaoTag() => Check(!TaoTag || AllDoorTag.Count > 0, "Chưa có loại tag cửa: nạp family.");

        public bool KiemTraDimSection() =>
            Check(int.TryParse(SelectedCustomScale, out var scale) && scale > 0, "Tỉ lệ không hợp lệ.");

        public bool KiemTraDimElevation() => Check(!TaoDim || SelectedDimType != null, "Chưa chọn loại dim.");
        public bool KiemTraTaoLegend() => Check(!TaoLegend || SelectedLegend != null, "Chưa chọn legend.");

        public bool KiemTraTaoSheet()
        {
            if (!TaoSheet) return true;
            if (!Check(SelectedTitleBlock != null, "Chưa chọn khung tên.")) return false;
            var numbers = new FilteredElementCollector(Doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Select(s => s.SheetNumber).ToList();
            return Check(SelectedDoors.All(c => !numbers.Contains(TienToSheet + c.TypeMark)), "Số sheet đã có.");
        }

        /// <summary>The licence check before the doors are detailed; it refuses without a licence.</summary>
        public bool KiemTraLicense() => Check(LicenseUtils.IsLicensed(nameof(TrienKhaiCuaCmd)), "Chưa có bản quyền.");

        private bool Check(bool ok, string message)
        {
            if (!ok)
            {
                Notification = message;
                System.Windows.Forms.MessageBox.Show(message, "ATool");
            }
            return ok;
        }

        /// <summary>One door: its assembly, a view for each chosen view type (scale, template), the legend and the
        /// sheet numbered with the prefix and the type mark. The next door starts further along the row.</summary>
        public void TaoCuaTrienKhai(Transaction ts, FailureHandlingOptions options, CuaTrienKhaiExtension cua, View viewPlan,
            XYZ pointCurrent, XYZ pointStart, double maxX)
        {
            if (!cua.IsSelected) return;
            ts.Start("Triển khai cửa " + cua.TypeMark);
            ts.SetFailureHandlingOptions(options);
            try
            {
                var assembly = AssemblyInstance.Create(Doc, new List<ElementId> { cua.Id }, cua.Door.Category.Id);
                assembly.AssemblyTypeName = cua.TypeMark;
                var scale = int.Parse(SelectedCustomScale);
                var views = new List<View>();
                foreach (var item in AllViewTypeToCreate.Where(v => v.IsSelected))
                {
                    View view = item.ViewType == "mặt bằng sàn"
                        ? AssemblyViewUtils.Create3DOrthographic(Doc, assembly.Id)
                        : AssemblyViewUtils.CreateDetailSection(Doc, assembly.Id, Orientation(item.ViewType));
                    view.Name = $"{cua.TypeMark} - {item.Name}";
                    view.Scale = scale;
                    var template = ViewUtils.GetAllViewTemplates(Doc).FirstOrDefault(t => t.Name == item.SelectedViewTemplate);
                    if (template != null) view.ViewTemplateId = template.Id;
                    views.Add(view);
                }

                if (TaoSheet)
                {
                    var titleBlock = new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_TitleBlocks)
                        .WhereElementIsElementType().First(t => t.Name == SelectedTitleBlock);
                    var sheet = AssemblyViewUtils.CreateSheet(Doc, assembly.Id, titleBlock.Id);
                    sheet.SheetNumber = TienToSheet + cua.TypeMark;
                    sheet.Name = cua.Name;
                    if (TaoLegend) views.Add(ViewUtils.GetViewByName(Doc, SelectedLegend));
                    var x = 0.0;
                    foreach (var view in views)
                    {
                        Viewport.Create(Doc, sheet.Id, view.Id, new XYZ(x, 0, 0));
                        x += 0.5;
                    }
                }
                ts.Commit();
            }
            catch
            {
                if (ts.HasStarted()) ts.RollBack();
                throw;
            }

            var next = pointCurrent + new XYZ(cua.Width + 1500.0.MmToFeet(), 0, 0);
            PointStartWall = next.X > maxX ? new XYZ(pointStart.X, pointCurrent.Y - 3000.0.MmToFeet(), pointStart.Z) : next;
        }

        private static AssemblyDetailViewOrientation Orientation(string viewType) => viewType switch
        {
            "Phối cảnh tổng quan" => AssemblyDetailViewOrientation.HorizontalDetail,
            "trắc diện ngang" => AssemblyDetailViewOrientation.DetailSectionA,
            "backGround" => AssemblyDetailViewOrientation.ElevationBack,
            _ when viewType.StartsWith("trắc diện dọc") => AssemblyDetailViewOrientation.DetailSectionB,
            _ => AssemblyDetailViewOrientation.ElevationFront
        };

        /// <summary>On close: the window's choices are kept for the next time.</summary>
        public void CleanUp()
        {
            new SettingRepository<TrienKhaiCuaSetting>().SaveSetting(new TrienKhaiCuaSetting
            {
                ViewScale = SelectedScale, ViewScaleCustom = SelectedCustomScale, CheckCutSymbol = TaoBreak,
                CheckTag = TaoTag, TagType = SelectedFamilyTagType, CheckDim = TaoDim, SelectedDim = SelectedDimType,
                Prefix = TienToSheet, CheckSheet = TaoSheet, SelectedTitleblock = SelectedTitleBlock,
                CheckLegend = TaoLegend, SelectedLegend = SelectedLegend
            }, SettingPath);
        }

        private string _customScale;
        private string _tagType;
        private string _vdTienTo;
        private string _notification;
        private double _percent;
    }
}
