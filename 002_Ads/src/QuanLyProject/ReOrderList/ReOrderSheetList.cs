/*
 * Backs the sheet renumbering dialog. On creation it lists the visible columns of the active
 * schedule as targets. On request it walks the schedule's body rows and writes a running count
 * into the chosen parameter of each listed sheet, finding each row's sheet through the sheet
 * number column text. With IsGroup set, the count restarts at every row whose target cell is not a
 * parameter cell, such as a grouping header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Visibility = System.Windows.Visibility;
using System.Text;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using static System.Net.WebRequestMethods;
using File = System.IO.File;
using Category = Autodesk.Revit.DB.Category;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Controls;

namespace Ads;


public class ReOrderSheetListViewModel : ViewModelBase
{
    public UIDocument UiDoc;
    public Document Doc;
    private string _selectedColumn;
    private bool _isAll;
    private bool _isGroup;
    public List<string> AllColumns { get; set; }

    public string SelectedColumn
    {
        get => _selectedColumn;
        set { _selectedColumn = value; OnPropertyChanged(EncodeHelper.Base64DecryptFromString("U2VsZWN0ZWRDb2x1bW4=")); }
    }

    public bool IsAll
    {
        get => _isAll;
        set { _isAll = value; OnPropertyChanged(EncodeHelper.Base64DecryptFromString("SXNBbGw=")); }
    }

    public bool IsGroup
    {
        get => _isGroup;
        set { _isGroup = value; OnPropertyChanged(EncodeHelper.Base64DecryptFromString("SXNHcm91cA==")); }
    }

    public ViewSchedule ViewSchedule { get; set; }

    /// <summary>
    /// Defaults are set before the schedule check, so a non-schedule view still leaves an empty
    /// AllColumns, IsAll true and IsGroup false. Exceptions are shown in a message box rather than
    /// propagated, which can leave the view model partly filled.
    /// </summary>
    public ReOrderSheetListViewModel(UIDocument uiDoc)
    {
        UiDoc = uiDoc;
        Doc = UiDoc.Document;
        try
        {
            Autodesk.Revit.DB.View view = Doc.ActiveView;
            IsAll = true;
            IsGroup = false;
            AllColumns = new List<string>();
            if (view.ViewType == ViewType.Schedule)
            {
                ViewSchedule = view as ViewSchedule;
                if (ViewSchedule != null)
                {
                    IList<ScheduleFieldId> fieldOrder = ViewSchedule.Definition.GetFieldOrder();
                    foreach (var fieldid in fieldOrder)
                    {
                        // Hidden fields are skipped and two fixed names are left out of the
                        // choices. One of those names is the field ReNumberSheets reads sheet
                        // numbers from, so it can never become the target.
                        if (!ViewSchedule.Definition.GetField(fieldid).IsHidden)
                        {
                            var name = ViewSchedule.Definition.GetField(fieldid).GetName();
                            if (!name.Equals(EncodeHelper.Base64DecryptFromString("U2hlZXQgTnVtYmVy")) &&
                                !name.Equals(EncodeHelper.Base64DecryptFromString("U2hlZXQgTmFtZQ==")))
                            {
                                AllColumns.Add(name);
                            }
                        }
                    }

                    // A preset name is chosen when it is listed, otherwise the first column. With
                    // no columns, SelectedColumn stays null and ReNumberSheets stops at its empty
                    // check.
                    if (AllColumns.Any())
                    {
                        if (AllColumns.Contains(EncodeHelper.Base64DecryptFromString("")))
                        {
                            SelectedColumn = EncodeHelper.Base64DecryptFromString("");
                        }
                        else
                        {
                            SelectedColumn = AllColumns.FirstOrDefault();
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            System.Windows.Forms.MessageBox.Show(e.Message, EncodeHelper.Base64DecryptFromString(""), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }

    internal void ReNumberSheets()
    {
        try
        {
            // Only sheets shown in this schedule view are collected; each body row is matched to
            // one of them by its sheet number text.
            List<ViewSheet> sheets = new FilteredElementCollector(Doc, ViewSchedule.Id)
                .WhereElementIsNotElementType()
                .OfClass(typeof(ViewSheet))
                .Cast<ViewSheet>()
                .ToList();
            if (string.IsNullOrEmpty(SelectedColumn))
            {
                System.Windows.Forms.MessageBox.Show(EncodeHelper.Base64DecryptFromString(""),
                    AToolLanguage.GetString(EncodeHelper.Base64DecryptFromString("")),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            List<ScheduleFieldId> visibleFields = new List<ScheduleFieldId>();
            foreach (var fieldid in ViewSchedule.Definition.GetFieldOrder())
            {
                if (!ViewSchedule.Definition.GetField(fieldid).IsHidden)
                {
                    visibleFields.Add(fieldid);
                }
            }

            // Indexes are positions among visible fields in field order and are used as body
            // column indexes below. A name that is not found leaves its index at 0, so the first
            // column is read or targeted instead.
            int targetColumn = 0;
            int numberColumn = 0;
            int columnIndex = 0;
            foreach (var fieldid in visibleFields)
            {
                if (ViewSchedule.Definition.GetField(fieldid).GetName().Equals(SelectedColumn))
                {
                    targetColumn = columnIndex;
                }
                else if (ViewSchedule.Definition.GetField(fieldid).GetName().Equals(EncodeHelper.Base64DecryptFromString("U2hlZXQgTnVtYmVy")))
                {
                    numberColumn = columnIndex;
                }
                columnIndex++;
            }

            TableData tableData = ViewSchedule.GetTableData();
            TableSectionData bodyData = tableData.GetSectionData(SectionType.Body);
            int rowCount = bodyData.NumberOfRows;
            if (rowCount > 0)
            {
                using (Transaction tx = new Transaction(Doc))
                {
                    tx.Start(EncodeHelper.Base64DecryptFromString(""));
                    int counter = 0;
                    for (int row = 0; row < rowCount; row++)
                    {
                        // The empty catch swallows a failure on one row and the loop goes on, so
                        // the remaining rows are still numbered and committed.
                        try
                        {
                            CellType cellType = bodyData.GetCellType(row, targetColumn);
                            string sheetNumber = ViewSchedule.GetCellText(SectionType.Body, row, numberColumn);
                            ViewSheet sheet = sheets.FirstOrDefault(sh => sh.SheetNumber.Equals(sheetNumber));
                            // The counter advances on every parameter cell, even when no sheet
                            // matched, so such a row still uses up a number. For example, the rows
                            // header, sheet, sheet, header, sheet give 1, 2, 1 with IsGroup on and
                            // 1, 2, 3 with it off.
                            if (cellType == CellType.Parameter)
                            {
                                counter++;
                                if (sheet != null)
                                {
                                    // The value goes to the sheet parameter whose name equals the
                                    // column name, so the column must be backed by a sheet
                                    // parameter of that name.
                                    ParameterUtils.SetValue(sheet.LookupParameter(SelectedColumn), counter);
                                }
                            }
                            else if (IsGroup)
                            {
                                counter = 0;
                            }
                        }
                        catch
                        {
                        }
                    }
                    // One commit covers the whole pass, and the command's transaction group later
                    // merges it with any other passes made while the dialog is open.
                    tx.Commit();
                }
            }
        }
        catch (Exception e)
        {
            System.Windows.Forms.MessageBox.Show(e.Message, EncodeHelper.Base64DecryptFromString(""), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
}
