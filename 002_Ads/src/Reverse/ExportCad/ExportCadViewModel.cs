/*
 * Backs a window that exports Revit sheets chosen from a checkable tree into a single merged DWG.
 * The constructor fills the sheet-set and DWG-setting pickers, and ReadData then builds the tree
 * from the project browser's sheet folders. Choosing a sheet set, or checking items by hand,
 * drives SelectedSheetsCount and so whether the export command can run. ExportDwg exports each
 * checked sheet after the first, imports it onto the first checked sheet with a growing X offset,
 * moves the sheet's viewports there too, exports that combined sheet and rolls the transaction
 * back. The result is copied into a folder named after the chosen file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Binding = System.Windows.Data.Binding;
using Element = Autodesk.Revit.DB.Element;
using View = Autodesk.Revit.DB.View;
using System.IO;
using System.IO.Compression;
using Autodesk.Revit.UI.Events;
using Microsoft.Win32;

namespace Ads;



public class ExportCadViewModel : ViewModelBase
{
    public Document Doc;
    public UIDocument UiDoc;
    /// <summary>
    /// Public field that AllSheetSet wraps; writing it directly raises no change notification.
    /// </summary>
    public List<ViewSheetSetExtension> _allSheetSet;

    private ViewSheetSetExtension _selectedSheetSet;

    private List<ExportDwgSettingExtension> _allExportDwgSettings;
    private ExportDwgSettingExtension _selectedExportDwgSetting;

    /// <summary>
    /// Starts as an empty list so that SetChecked and GetCheckedSheets can run before ReadData has
    /// built the tree.
    /// </summary>
    private List<SheetGroupExtension> _sheetGroups = new List<SheetGroupExtension>();

    private List<SheetExportExtension> _selectedSheetExportExtensions;

    /// <summary>
    /// Starts at 1, not 0; ExportDwg replaces it with the number of checked sheets.
    /// </summary>
    private int _progressMaximum = 1;
    public int ProgressMaximum
    {
        get => _progressMaximum;
        set
        {
            if (_progressMaximum == value) return;
            _progressMaximum = value;
            OnPropertyChanged();
        }
    }


    private bool _isEnabled;
    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            OnPropertyChanged();
        }
    }

    public List<ViewSheetSetExtension> AllSheetSet
    {
        get { return _allSheetSet; }
        set
        {
            _allSheetSet = value;
            OnPropertyChanged();
        }
    }

    public ViewSheetSetExtension SelectedSheetSet
    {
        get { return _selectedSheetSet; }
        set
        {
            // Skipping an unchanged selection avoids resetting every sheet's check state when the
            // same set is picked again.
            if (_selectedSheetSet == value) return;
            _selectedSheetSet = value;
            OnPropertyChanged();
            // A set with a ViewSheetSet checks exactly its sheets and unchecks all others, hidden
            // or not; an entry without one leaves the check states alone.
            if (value is {ViewSheetSet: not null})
            {
                SetChecked(value.ViewSheetSet.Views.OfType<ViewSheet>().Select(v => v.Id).ToList());
            }
        }
    }

    public List<ExportDwgSettingExtension> AllExportDwgSettings
    {
        get { return _allExportDwgSettings; }
        set
        {
            _allExportDwgSettings = value;
            OnPropertyChanged();
        }
    }

    public ExportDwgSettingExtension SelectedExportDwgSetting
    {
        get { return _selectedExportDwgSetting; }
        set
        {
            _selectedExportDwgSetting = value;
            OnPropertyChanged();
        }
    }

    public List<SheetGroupExtension> SheetGroups
    {
        get { return _sheetGroups; }
        set
        {
            _sheetGroups = value;
            OnPropertyChanged();
        }
    }

    public List<SheetExportExtension> SelectedSheetExportExtensions
    {
        get
        {
            return _selectedSheetExportExtensions;
        }
        set
        {
            _selectedSheetExportExtensions = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Recounted on each read by walking the whole tree, so BrowserSheetOnPropertyChanged only has
    /// to raise the notification.
    /// </summary>
    public int SelectedSheetsCount => GetCheckedSheets().Count();

    // Constructor
    public ExportCadViewModel(UIDocument uidoc)
    {
        // Document and UIDocument must be set before the pickers are filled, because both lookups
        // read Doc.
        Doc = uidoc.Document;
        UiDoc = uidoc;
        IsEnabled = true;

        // Lấy toàn bộ tập hợp sheet 
        AllSheetSet = SheetUtils.GetAllSheetSets(Doc).Select(s => new ViewSheetSetExtension(s)).ToList();
        // The named entry at index 0 is the default; when it is selected in the next step,
        // SheetGroups is still empty, so no sheet is checked yet.
        AllSheetSet.Insert(0, new ViewSheetSetExtension(Strings.AllSheetSetName));
        SelectedSheetSet = AllSheetSet.First();

        // Lấy toàn bộ các tùy chọn in
        AllExportDwgSettings = ExportUtils.GetAllExportDwgSettings(Doc).Select(s => new ExportDwgSettingExtension(s)).ToList();
        // The default-settings entry goes first so that FirstOrDefault in the next line always
        // picks it.
        AllExportDwgSettings.Insert(0, new ExportDwgSettingExtension(Strings.DefaultExportSettingName));
        SelectedExportDwgSetting = AllExportDwgSettings.FirstOrDefault();
    }

    /// <summary>
    /// Builds the sheet tree and checks the sheets in preSelected; any exception is shown in a
    /// message box instead of being thrown to the caller.
    /// </summary>
    public void ReadData(IList<ElementId> preSelected)
    {
        try
        {
            // Đọc dữ liệu
            ReadSheetBrowser(preSelected);
            // An empty property name asks bindings to refresh every property, so the counts
            // reflect the pre-checked sheets.
            if (preSelected.Any()) OnPropertyChanged("");
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
        }
    }

    // Browser
    // Thư mục, Tên, Tỉ lệ, Ngày chỉnh sửa cuối cùng, Số sheet
    // Browser
    void ReadSheetBrowser(ICollection<ElementId> preSelected)
    {
        // Sắp xếp dựa trên thuộc tính của Revit
        BrowserOrganization bo = BrowserOrganization.GetCurrentBrowserOrganizationForSheets(Doc);

        // The browser's sort direction is read once and later applied to both the top-level groups
        // and the sheets inside them.
        SortingOrder so = bo.SortingOrder;

        // Toàn bộ thư mục sheet
        Dictionary<int, List<SheetGroupExtension>> folderDic = new Dictionary<int, List<SheetGroupExtension>>();

        // Toàn bộ sheet
        List<ElementId> ids = SheetUtilsAv.GetAllSheetsAv(Doc)
            .Select(s => s.Id).ToList();

        // Toàn bộ sheet không nằm trong thư mục nào
        List<ElementId> soloIds = new List<ElementId>();

        // Lặp qua từng sheet
        foreach (ElementId id in ids)
        {
            // Each id comes from the sheet list, so the cast to ViewSheet is expected to hold.
            ViewSheet sheet = (ViewSheet) Doc.GetElement(id);

            // Toàn bộ thư mục của sheet này
            IList<FolderItemInfo> folderItems = bo.GetFolderItems(id);

            // GetFolderItems gives one entry per folder level, from the top down, so entry i sits
            // at depth i.
            if (folderItems.Any()) // Nếu sheet nằm vào thư mục trong browser, lần theo folder đó
            {
                SheetGroupExtension parentGroup = null;

                // Lặp qua từng cấp thư mục
                for (int i = 0; i < folderItems.Count; i++)
                {
                    FolderItemInfo folderItem = folderItems[i];

                    // Nếu thư mục đang có trong folderDic rồi thì gán con trỏ
                    // Thêm thư mục vào folderDic
                    SheetGroupExtension item = null;

                    // A folder is reused only if both its name and its parent match at the same
                    // depth, so two folders named "A" under different parents stay separate
                    // groups.
                    if (folderDic.ContainsKey(i))
                        item = folderDic[i].FirstOrDefault(g => g.Name == folderItem.Name && g.ParentGroup == parentGroup);
                    
                    // A depth-0 folder has a null parent, so it is stored only in folderDic[0],
                    // which later becomes the top level of the tree.
                    if (item == null)
                    {
                        // Nếu ko thấy thì tạo thư mục mới, thêm vào dictionary
                        item = new SheetGroupExtension(folderItem.Name, parentGroup, i);
                        if (folderDic.ContainsKey(i))
                            folderDic[i].Add(item);
                        else
                            folderDic.Add(i, new List<SheetGroupExtension>() {item});

                        // Nếu là thư mục đầu tiên thì không có cha, để Cha là Rỗng
                        parentGroup?.SubItems.Add(item);
                    }

                    // Set lại thư mục cha trỏ tới thư mục vừa tạo nếu ko phải thư mục cuối, đi tiếp
                    parentGroup = item;

                    // Đến cấp cuối thì thêm sheet
                    if (i == folderItems.Count - 1)
                    {
                        // Sheets are added only at the deepest folder level, so each sheet appears
                        // once, under its innermost folder.
                        SheetExportExtension browserSheet = new SheetExportExtension(sheet, parentGroup);
                        
                        // Nếu đã chọn sheet trước đó
                        if (preSelected.Contains(id))
                        {
                            browserSheet.IsChecked = true;
                            browserSheet.ExpandParents();
                        }

                        // Checking or unchecking any sheet then raises a change for
                        // SelectedSheetsCount.
                        browserSheet.PropertyChanged += BrowserSheetOnPropertyChanged;
                        parentGroup.SubItems.Add(browserSheet);
                    }
                }
            }
            else
            {
                // Sheets with no browser folder are collected here and placed under one extra root
                // group after the loop.
                soloIds.Add(id);
            }
        }

        // Thêm các sheet vào 1 nhóm ngoài cùng
        if (soloIds.Any())
        {
            // folderDic[0] may not exist yet when no sheet had any folder, so it is created before
            // the root group is added.
            if (!folderDic.ContainsKey(0)) folderDic.Add(0, new List<SheetGroupExtension>());
            // If SheetRootGroupName is null or empty, the window title string is used as the group
            // name instead.
            string name = Strings.SheetRootGroupName;
            if (string.IsNullOrEmpty(name))
            {
                name = Strings.ExportCadTitle;
            }

            SheetGroupExtension root = new SheetGroupExtension(name, null, 0);
            foreach (var id in soloIds)
            {
                ViewSheet sheet = (ViewSheet) Doc.GetElement(id);
                SheetExportExtension browserSheet = new SheetExportExtension(sheet, root);
                if (preSelected.Contains(id))
                {
                    browserSheet.IsChecked = true;
                    browserSheet.ExpandParents();
                }

                browserSheet.PropertyChanged += BrowserSheetOnPropertyChanged;
                root.SubItems.Add(browserSheet);
            }

            // The root group is sorted together with the real top-level folders, so it takes its
            // place by name rather than always coming first or last.
            folderDic[0].Add(root);
        }

        // With no sheets at all, folderDic is empty and SheetGroups keeps its earlier value.
        if (folderDic.Any())
        {
            // Sắp xếp lại thứ tự thư mục cha và sheet
            if (so == SortingOrder.Ascending)
            {
                // Only the top level is sorted by name here; SortSheets is called on each
                // top-level group for the order below it.
                var gr = folderDic[0].OrderBy(g => g.Name).ToList();
                foreach (var g in gr)
                    g.SortSheets(SortOrder.Ascending);
                SheetGroups = new List<SheetGroupExtension>(gr);
            }
            else
            {
                var gr = folderDic[0].OrderByDescending(g => g.Name).ToList();
                foreach (var g in gr)
                    g.SortSheets(SortOrder.Descending);
                SheetGroups = new List<SheetGroupExtension>(gr);
            }
        }

        // Raised again after the tree is replaced, so bindings that depend on SheetGroups and the
        // count refresh.
        OnPropertyChanged("");
    }

    /// <summary>
    /// Yields checked and visible sheets from every top-level group in tree order; ExportDwg relies
    /// on this order, since the first item becomes the merge target.
    /// </summary>
    IEnumerable<SheetExportExtension> GetCheckedSheets()
    {
        foreach (SheetGroupExtension browserGroup in SheetGroups)
        {       
            foreach (SheetExportExtension browserSheet in GetCheckedSheets(browserGroup))
            {
                if (browserSheet.IsChecked && browserSheet.IsVisible) yield return browserSheet;
            }
        }
    }

    /// <summary>
    /// Walks a group depth-first, yielding a group's direct sheets and nested sheets in the order
    /// they sit in SubItems.
    /// </summary>
    static IEnumerable<SheetExportExtension> GetCheckedSheets(SheetGroupExtension browserGroup)
    {
        foreach (IBrowserItem browserItem in browserGroup.SubItems)
        {
            if (browserItem is SheetExportExtension browserSheet)
            {
                if (browserSheet.IsChecked && browserSheet.IsVisible) yield return browserSheet;
            }

            if (browserItem is SheetGroupExtension subGroup)
            {
                foreach (SheetExportExtension sheet in GetCheckedSheets(subGroup))
                {
                    if (sheet.IsChecked && sheet.IsVisible) yield return sheet;
                }
            }
        }
    }

    /// <summary>
    /// Only IsChecked changes matter, because they are the only ones that alter
    /// SelectedSheetsCount.
    /// </summary>
    private void BrowserSheetOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(SheetExportExtension.IsChecked)) OnPropertyChanged(nameof(SelectedSheetsCount));
    }

    /// <summary>
    /// Sets every sheet in the tree to checked if its Id is in ids and unchecked otherwise; groups
    /// themselves are only walked.
    /// </summary>
    private void SetChecked(List<ElementId> ids)
    {
        foreach (SheetGroupExtension g in SheetGroups)
        {
            SetChecked(g, ids);
        }
    }

    private void SetChecked(SheetGroupExtension browserGroup, List<ElementId> ids)
    {
        foreach (IBrowserItem browserItem in browserGroup.SubItems)
        {
            if (browserItem is SheetExportExtension browserSheet)
            {
                // List.Contains makes this a linear scan per sheet, so cost grows with sheets
                // times ids.
                browserSheet.IsChecked = ids.Contains(browserSheet.Id);
            }

            if (browserItem is SheetGroupExtension subGroup)
            {
                SetChecked(subGroup, ids);
            }
        }
    }

    #region Xuất bản vẽ

    //Tìm tọa độ X sớm nhất 
    private List<double> GetAllX(ViewSheet sheet, out FamilyInstance titleBlock)
    {
        // Returns the X extents of the sheet's title block, or of all its elements when no title
        // block is found, for horizontal placement.
        List<double> list = new List<double>();
        IList<Element> elements = new FilteredElementCollector(Doc, sheet.Id).WhereElementIsNotElementType().ToElements();

        // Only the first element whose category name equals the text "Title Blocks" is taken as
        // the title block.
        titleBlock = elements.FirstOrDefault(e => e.Category != null && e.Category.Name.Equals("Title Blocks")) as FamilyInstance;

        if (titleBlock != null)
        {
            var bb = titleBlock.get_BoundingBox(sheet);

            list.Add(bb.Min.X);
            list.Add(bb.Max.X);
        }
        else
        {
            // Without a title block, every element with a bounding box on this sheet adds its X
            // extents; elements without one are skipped.
            foreach (Element element in elements)
            {
                var bb = element.get_BoundingBox(sheet);
                if (bb == null) continue;
                list.Add(bb.Min.X);
                list.Add(bb.Max.X);
            }
        }

        // An empty result becomes [0], so Min and Max on the list never throw.
        if (list.Count == 0) list.Add(0);

        return list;
    }

    // Tìm tọa độ Y nhỏ nhất
    private double GetMinY(ViewSheet sheet)
    {
        // Same search as GetAllX, but for Y: returns the lowest Y of the title block, or of all
        // elements when there is no title block.
        List<double> list = new List<double>();
        IList<Element> elements = new FilteredElementCollector(Doc, sheet.Id).WhereElementIsNotElementType().ToElements();

        FamilyInstance titleBlock = elements.FirstOrDefault(e => e.Category != null && e.Category.Name.Equals("Title Blocks")) as FamilyInstance;

        if (titleBlock != null)
        {
            var bb = titleBlock.get_BoundingBox(sheet);

            list.Add(bb.Min.Y);
            list.Add(bb.Max.Y);
        }
        else
        {
            foreach (Element element in elements)
            {
                var bb = element.get_BoundingBox(sheet);
                if (bb == null) continue;
                list.Add(bb.Min.Y);
                list.Add(bb.Max.Y);
            }
        }

        // Returns 0 when nothing had a bounding box; ExportDwg treats 0 as no vertical move.
        return list.Count == 0 ? 0 : list.Min();
    }

    #endregion

    /// <summary>
    /// The command can run only while at least one visible sheet is checked; it passes the window
    /// to ExportDwg.
    /// </summary>
    public ICommand ExportCommand => new RelayCommand<ExportCadWindow>(ExportDwg, _ => SelectedSheetsCount > 0);

    /// <summary>
    /// Merges the checked sheets onto the first one inside a transaction, exports that sheet, rolls
    /// the transaction back and delivers the export as a folder beside the chosen file.
    /// </summary>
    public void ExportDwg(ExportCadWindow win)
    {
        // The view is disabled while exporting; it is enabled again on cancel or after a
        // successful final export.
        IsEnabled = false;
        // Tạo dialog tiêu đề, tên
        Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog()
        {
            Title = Strings.ExportCadTitle.Replace(Strings.TrimToken, ""),
            Filter = "AutoCAD DWG File (*.dwg)|*.dwg",
            FileName = Doc.Title + Strings.AllSheetSetName.Replace(Strings.TrimToken, ""),
            AddExtension = true,
        };

        // ShowDialog returns bool?, so cancel and a closed dialog both count as not true.
        if (saveFileDialog.ShowDialog() != true)
        {
            IsEnabled = true;
            return;
        }

        // dirDir and oldFileName keep the user's choice, while oldDir is a random temp folder that
        // receives the final export before it is copied out.
        string dwgDirectory = string.Empty;
        string dirDir = Path.GetDirectoryName(saveFileDialog.FileName);
        string oldDir = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
        DirUtils.CreateDirectory(oldDir);
        string oldFileName = Path.GetFileName(saveFileDialog.FileName);

        try
        {
            // Tạo temp
            dwgDirectory = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            // A second random temp folder holds the per-sheet DWGs, which are only needed for
            // import and are deleted in finally.
            Directory.CreateDirectory(dwgDirectory);

            // Tạo transaction
            using (Transaction tran = new Transaction(Doc))
            {
                // Everything done on the model inside this transaction is rolled back at the end.
                tran.Start("Chỉnh sửa file");

                // Lấy các sheet được tích chọn
                List<SheetExportExtension> shs = GetCheckedSheets().ToList();
                // The progress value later runs from 1 to this count, with shs.Count set only
                // after a successful final export.
                ProgressMaximum = shs.Count;

                // The first checked sheet is the target that all other sheets are imported onto;
                // CanExecute makes sure at least one exists.
                ViewSheet mergeSheet = shs.First().ViewSheet;

                DWGExportOptions option = SelectedExportDwgSetting.GetDWGExportOptions();
                // MergedViews is switched on for both the per-sheet exports and the final export.
                option.MergedViews = true;

                DWGImportOptions dwgImportOption = new DWGImportOptions
                {
                    ThisViewOnly = true
                };

                // Xử lý tọa độ X sớm nhất của các sheet
                double maxX = GetAllX(mergeSheet, out FamilyInstance title).Max();
                // Every import and moved viewport is shifted down or up by this lowest Y of the
                // merge target.
                double minY = GetMinY(mergeSheet);

                // The loop starts at 1 because shs[0] is the merge target itself.
                for (int i = 1; i < shs.Count; i++) // Từng sheet được chọn
                {
                    //* Lấy view sheet từ export sheet
                    var exSh = shs[i];

                    win.SetProgressValue(i);
                    win.SetProgressText("Export " + exSh.DisplayName);

                    // X extents of this sheet, used to line up its left edge with the running
                    // offset and then advance the offset by its right edge.
                    List<double> allX = GetAllX(exSh.ViewSheet, out FamilyInstance title2);

                    // Xử lí dời tọa độ
                    bool newEntry = false;
                    try
                    {
                        // With a title block, the offset becomes offset minus the sheet's left
                        // edge, so the sheet's left edge lands on the previous right edge.
                        // Example: a target spanning 0 to 0.84 gives 0.84, a next sheet spanning 0
                        // to 0.84 is moved by 0.84, and the offset becomes 1.68.
                        if (title2 != null)
                        {
                            // Trừ gốc tọa độ
                            maxX -= allX.Min();
                            // newEntry records that the offset was reduced by allX.Min, so a
                            // failed import can add it back.
                            newEntry = true;
                        }

                        // A GUID file name keeps each intermediate DWG from overwriting another in
                        // the same temp folder.
                        string dwgName = Guid.NewGuid() + ".dwg";

                        // Export file dwg, import file vừa export vào hiện tại
                        if (Doc.Export(dwgDirectory, dwgName, new List<ElementId>() {exSh.Id}, option) &&
                            Doc.Import(Path.Combine(dwgDirectory, dwgName), dwgImportOption, mergeSheet, out ElementId id))
                        {
                            // Dời tọa độ cho ảnh vừa export thành công
                            Doc.GetElement(id).Pinned = false;
                            // The imported DWG is shifted by the running X offset; it was imported
                            // onto the merge sheet in place.
                            ElementTransformUtils.MoveElement(Doc, id, XYZ.BasisX * maxX);
                            // A zero lowest Y means no vertical shift.
                            if (minY != 0)
                                ElementTransformUtils.MoveElement(Doc, id, XYZ.BasisY * minY);

                            // Dời tọa độ cho các viewport 
                            foreach (ElementId idVp in exSh.ViewSheet.GetAllViewports()) // Từng viewport
                            {
                                // lấy thông tin từng viewport
                                ViewportData vpData = new ViewportData((Viewport) Doc.GetElement(idVp));

                                // The old viewport's settings are captured before it is deleted,
                                // so they can be applied to the replacement.
                                View viewOLd = Doc.GetElement(vpData.ViewId) as View;
                                // For a legend, the new viewport shows a copy made with detailing
                                // instead of the original legend view.
                                if (viewOLd is {ViewType: ViewType.Legend})
                                    vpData.ViewId = viewOLd.Duplicate(ViewDuplicateOption.WithDetailing);

                                // Xoá viewport cũ
                                Doc.Delete(idVp);

                                // Tạo viewport mới
                                Viewport newVp = Viewport.Create(Doc, mergeSheet.Id, vpData.ViewId, XYZ.Zero);

                                // Setting thông số cho viewport mới giống viewport cũ
                                vpData.SetTo(newVp);

                                // Dời tọa độ cho viewport mới
                                ElementTransformUtils.MoveElement(Doc, newVp.Id, XYZ.BasisX * maxX);
                                // The viewport gets the same X and Y shifts as the imported DWG,
                                // so drawing and viewports stay aligned.
                                if (minY != 0)
                                    ElementTransformUtils.MoveElement(Doc, newVp.Id, XYZ.BasisY * minY);
                            }

                            // After a successful import, adding the sheet's right edge makes the
                            // offset point just past this sheet for the next one.
                            maxX += allX.Max();
                        }
                        else
                        {
                            // If export or import returns false, the left-edge subtraction is
                            // undone, so the next sheet starts from the same offset.
                            if (newEntry) // Dời về vị trí cũ
                                maxX += allX.Min();
                        }
                    }
                    catch (Exception exception) // lỗi Import
                    {
                        // On an exception the offset is restored the same way, and the loop moves
                        // on to the next sheet.
                        if (newEntry) // Dời về vị trí cũ
                            maxX += allX.Min();

                        MessageBox.Show("Error export: \\n" + exception.ToString(), AToolLanguage.GetString(Strings.ExportCadTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // The merge sheet, now holding all imports and moved viewports, is exported under
                // the chosen file name into oldDir.
                win.SetProgressText("Save file");
                // Export file dwg final
                if (Doc.Export(oldDir, oldFileName, new List<ElementId>() {mergeSheet.Id}, option) == true)
                {
                    // The view is enabled again only here; on a failed final export it stays
                    // disabled until the window closes.
                    IsEnabled = true;
                    win.SetProgressValue(shs.Count);
                    win.SetProgressText("Done!");
                }
                else
                {
                    MessageBox.Show("Error export dwg", AToolLanguage.GetString(Strings.ExportCadTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The rollback discards all imports, moved viewports and legend copies, so the
                // project stays unchanged and only the exported files remain.
                if (tran.HasStarted()) // Nếu transaction đang mở thì rollback, thay đổi chỉ ở bước này, không thay đổi project
                {
                    tran.RollBack();
                }
            }
        }
        catch (Exception e)
        {
            // Errors outside the per-sheet loop, such as starting the transaction or the first
            // sheet's lookups, end here; finally still runs.
            MessageBox.Show("Error: \n" + e.ToString(), AToolLanguage.GetString(Strings.ExportCadTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // Xóa thư mục tạm
            try
            {
                // dwgDirectory is still empty if its creation was never reached; Directory.Exists
                // is then false and nothing is deleted.
                if (Directory.Exists(dwgDirectory))
                    Directory.Delete(dwgDirectory, true);

                // Xử lý lược bỏ .dwg
                string newFormatPath = Path.Combine(dirDir, Path.GetFileNameWithoutExtension(oldFileName));
                // The contents of oldDir are copied into a folder named after the chosen file
                // without its extension, in the chosen directory.
                DirUtils.CopyDirectory(oldDir, newFormatPath, true);
                Directory.Delete(oldDir, true);
            }
            catch
            {
                // ignored
            }

            // This prompt appears after success, failure or error alike, and then the window is
            // closed.
            var r = MessageBox.Show("Do you want to open the export folder?", AToolLanguage.GetString(Strings.ExportCadTitle), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (r == DialogResult.Yes)
            {
                // Opens the directory the user picked, which contains the output folder.
                AProcess.Start(Path.GetDirectoryName(saveFileDialog.FileName));
            }

            // Đóng cửa sổ
            win.Close();
        }
    }
}
