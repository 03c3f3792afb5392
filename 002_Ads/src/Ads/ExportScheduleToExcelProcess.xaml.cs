/*
 * Exports the schedules marked for export in the view model to Excel workbooks, running the whole
 * job from the window's constructor. Inside a Revit TransactionGroup, each schedule is exported by
 * Revit to a delimited text file in the chosen folder. That text is read row by row into an EPPlus
 * worksheet, optionally as typed numbers, then styled and saved. In single-file mode, sheets
 * accumulate in one workbook that is reopened from FilePath on each pass; in Multi mode each
 * schedule gets its own workbook. Successes and failures are collected and reported in a message
 * box once the group is assimilated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Diagnostics;
using System.Globalization;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Windows.Threading;
using System.Drawing;
using Color = System.Drawing.Color;
using Path = System.IO.Path;

namespace Ads
{
    /// <summary>
    /// Interaction logic for ExportScheduleToExcelProcess.xaml
    /// </summary>
    public partial class ExportScheduleToExcelProcess : Window
    {
        /// <summary>
        /// Revit document taken from the view model; the transaction group is opened on it.
        /// </summary>
        Document doc;
        UIDocument uiDoc;
        private ExportScheduleToExcelViewModel _viewModel;
        AConstraint _aConstraint = new AConstraint(null);
        /// <summary>
        /// Created in Process. The Cancel button rolls it back, which also makes the export loop
        /// stop at its next HasStarted check.
        /// </summary>
        TransactionGroup transG;
        /// <summary>
        /// Filled once per schedule by Process; only their counts and the failed names reach the
        /// final message.
        /// </summary>
        private List<ViewSchedule> SchedulesSuccess = new List<ViewSchedule>();
        private List<ViewSchedule> SchedulesError = new List<ViewSchedule>();
        /// <summary>
        /// Holds the text of the most recent export exception and is appended to the final message.
        /// </summary>
        private string ErrorMess { get; set; }
        /// <summary>
        /// Reassigned by FirtDataWs for every schedule, then read both to reopen the workbook and
        /// to save it.
        /// </summary>
        public string FilePath { get; set; }

        public ExportScheduleToExcelProcess(ExportScheduleToExcelViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            doc = _viewModel.Doc;
            uiDoc = _viewModel.UiDoc;
            DataContext = _viewModel;
            Icon = _aConstraint.IconWindow;

            // Process reads _viewModel and doc, so it must run after they are assigned; it calls
            // Show itself, so the window appears while the export runs.
            Process();
            tbPercen.Text = Encoding.UTF8.GetString(Convert.FromBase64String("VGjhu7FjIGhp4buHbiBi4bq/cCDhuqNuaCB24buREKA0IMK5IDIwMjUgT25lQ2xpY2s="));
        }

        /// <summary>
        /// Closes the window first, then rolls the group back if it is still open, discarding the
        /// Revit changes made so far.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
            if (transG.HasStarted())
                transG.RollBack();
        }
        /// <summary>
        /// Number of sheets already saved into the shared workbook, incremented only in single-file
        /// mode. It decides whether Process reopens the file and gives the new sheet's index
        /// offset: after 2 saved sheets, the new one is read at index 3.
        /// </summary>
        internal int sheetCount = 0;
        /// <summary>
        /// Adds a worksheet named after the schedule and sets FilePath and the workbook title. In
        /// Multi mode both come from the schedule name; otherwise both come from the document
        /// title, so every schedule targets the same file.
        /// </summary>
        private ExcelWorksheet FirtDataWs(ExcelPackage p, ViewSchedule schedule)
        {
            p.Workbook.Properties.Author = Encoding.UTF8.GetString(Convert.FromBase64String("T25lY2xpY2s="));
            ExcelWorksheet worksheet;
            if (_viewModel.Multi)
            {
                FilePath = Path.Combine(_viewModel.FolderPath, schedule.Name + Encoding.UTF8.GetString(Convert.FromBase64String("Lnhsc3g=")));
                p.Workbook.Properties.Title = schedule.Name;
                p.Workbook.Worksheets.Add(schedule.Name);
                worksheet = p.Workbook.Worksheets[sheetCount + 1];
                worksheet.Name = schedule.Name;
            }
            else
            {
                FilePath = Path.Combine(_viewModel.FolderPath, _viewModel.Doc.Title + Encoding.UTF8.GetString(Convert.FromBase64String("Lnhsc3g=")));
                p.Workbook.Properties.Title = _viewModel.Doc.Title;
                p.Workbook.Worksheets.Add(schedule.Name);
                worksheet = p.Workbook.Worksheets[sheetCount + 1];
                worksheet.Name = schedule.Name;
            }
            return worksheet;
        }
        /// <summary>
        /// Each text line becomes one worksheet row (count + 1) and each '|'-separated field
        /// becomes a column (i + 1). Double quotes are replaced by spaces rather than removed, so a
        /// quoted field keeps padding that double.TryParse tolerates. The text file is deleted once
        /// it has been read.
        /// </summary>
        private void FormatWorkSheet(string txtFilePath, ExcelWorksheet worksheet, ViewSchedule schedule)
        {
            //  Đọc txt trong file txt và chuyển sang worksheet
            StreamReader file_txt = new StreamReader(txtFilePath);
            int count = 0;
            string? line;
            do
            {
                line = file_txt.ReadLine();
                if (line != null)
                {
                    string[] allTxtRow = line.Split('|');
                    for (int i = 0; i < allTxtRow.Length; i++)
                    {
                        string cellValue = allTxtRow[i].Replace('\"', ' ');
                        ExcelRange cell = worksheet.Cells[count + 1, i + 1];
                        // With number formatting on, parseable fields are stored as doubles. A
                        // whole value gets one encoded format; a fractional value gets a format
                        // whose zero count after the separator equals its decimal places, so 2.50
                        // parses to 2.5 and gets one place.
                        if (_viewModel.FormatNumber == true)
                        {
                            if (double.TryParse(cellValue, out double numericValue))
                            {
                                if (numericValue % 1 == 0)
                                {
                                    cell.Style.Numberformat.Format = Encoding.UTF8.GetString(Convert.FromBase64String("MA=="));
                                }
                                else
                                {
                                    int decimalPlaces = GetNumberOfDecimalPlaces(numericValue);
                                    cell.Style.Numberformat.Format = Encoding.UTF8.GetString(Convert.FromBase64String("MC4=")) + new string('0', decimalPlaces);
                                }
                                cell.Value = numericValue;
                            }
                            else
                            {
                                cell.Value = cellValue;
                            }
                        }
                        else
                        {
                            cell.Value = cellValue;
                        }
                    }
                }
                // Also runs after the final null read, which is harmless because the loop then
                // ends.
                count += 1;
            }
            while (line != null);
            file_txt.Close();
            File.Delete(txtFilePath);
        }
        /// <summary>
        /// Counts the characters after the current culture's decimal separator in the default
        /// string form. For 3.125 the string is "3.125", the separator is at index 1 and the length
        /// is 5, so 5 - 1 - 1 = 3. Without a separator it returns 0.
        /// </summary>
        int GetNumberOfDecimalPlaces(double numericValue)
        {
            string numericString = numericValue.ToString();
            int decimalPointIndex = numericString.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            if (decimalPointIndex >= 0)
            {
                return numericString.Length - decimalPointIndex - 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Assumes row 1 is the schedule title, row 2 is the header and rows 3 onward are data. An
        /// empty sheet has a null Dimension, so this throws and Process records the schedule as
        /// failed.
        /// </summary>
        private void FormatExcel(ExcelWorksheet ws)
        {
            int endCol = ws.Dimension.End.Column;
            int endRow = ws.Dimension.End.Row;
            ws.Cells[1, 1, endRow, endCol].AutoFitColumns();

            //  Title
            ws.Cells[1, 1, 1, endCol].Merge = true;
            ws.Cells[1, 1].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            if (_viewModel.FormatStyle == true)
            {
                ws.Cells[1, 1, 1, endCol].Style.Border.BorderAround(ExcelBorderStyle.Thin, Color.Black);
                ws.Cells[1, 1].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                ws.Cells[1, 1].Style.Font.Color.SetColor(Color.Black);
                ws.Cells[1, 1].Style.Font.Bold = true;
                var fillTitle = ws.Cells[1, 1].Style.Fill;
                fillTitle.PatternType = ExcelFillStyle.Solid;
                fillTitle.BackgroundColor.SetColor(Color.FromArgb(255, 201, 0));
                //  Data
                for (int i = 3; i < endRow + 1; i++)
                {
                    ws.Cells[i, 1, i, endCol].Style.Border.BorderAround(ExcelBorderStyle.Dotted, Color.Black);
                    ws.Cells[i, 1, i, endCol].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    if (i % 2 == 0)
                    {
                        var fillRow = ws.Cells[i, 1, i, endCol].Style.Fill;
                        fillRow.PatternType = ExcelFillStyle.Solid;
                        fillRow.BackgroundColor.SetColor(Color.FromArgb(237, 237, 237));
                    }
                }
                // Header
                ws.Cells[2, 1, 2, endCol].Style.Border.BorderAround(ExcelBorderStyle.Thin, Color.Black);
                ws.Cells[2, 1, 2, endCol].Style.Font.Color.SetColor(Color.Black);
                ws.Cells[2, 1, 2, endCol].Style.Font.Bold = true;
                ws.Cells[2, 1, 2, endCol].AutoFilter = true;
                var fillHeader = ws.Cells[2, 1, 2, endCol].Style.Fill;
                fillHeader.PatternType = ExcelFillStyle.Solid;
                fillHeader.BackgroundColor.SetColor(Color.FromArgb(237, 237, 237));
                // Draws one thin border around the whole used range, on top of the per-row
                // borders.
                ws.Cells[1, 1, endRow, endCol].Style.Border.BorderAround(ExcelBorderStyle.Thin, Color.Black);
            }

            // Font size and family apply to every cell whether or not FormatStyle is on.
            ws.Cells.Style.Font.Size = 10;
            ws.Cells.Style.Font.Name = Encoding.UTF8.GetString(Convert.FromBase64String("QXJpYWw="));
        }
        /// <summary>
        /// With nothing selected it returns before any transaction group exists.
        /// </summary>
        private void Process()
        {
            List<ViewSchedule> schedules = _viewModel.AllScheduleExtensions.Where(s => s.IsExport).Select(s => s.ViewSchedule).ToList();
            if (schedules.Count == 0) { return; }
            prbProgress.Minimum = 0;
            // The maximum is the schedule count, so the bar value counts finished schedules.
            prbProgress.Maximum = schedules.Count;

            transG = new TransactionGroup(doc);
            transG.Start(Encoding.UTF8.GetString(Convert.FromBase64String("QWRzLXRvb2wx")));
            double percentIncrease = 0;
            foreach (var item in schedules)
            {
                // A rollback from Cancel or from a failed Show ends the group, and this check then
                // stops the loop.
                if (transG.HasStarted())
                {
                    percentIncrease += 1;
                    // Percentage for the bound view model; for the 3rd of 4 schedules, 3 / 4 * 100
                    // = 75.
                    _viewModel.Percent = percentIncrease / prbProgress.Maximum * 100.0;
                    // Queued at Background priority, so higher-priority dispatcher work, such as
                    // rendering, is handled before the bar value changes during this synchronous
                    // loop.
                    prbProgress.Dispatcher.Invoke(() => prbProgress.Value = percentIncrease, DispatcherPriority.Background);
                    try
                    {
                        // If the window cannot be shown, the group is rolled back and no schedule
                        // is exported.
                        Show();
                    }
                    catch (Exception)
                    {
                        if (transG.HasStarted())
                        {
                            transG.RollBack();
                        }
                        break;
                    }

                    tbPercen.Text = Encoding.UTF8.GetString(Convert.FromBase64String("")) + Encoding.UTF8.GetString(Convert.FromBase64String("KA==")) + percentIncrease + Encoding.UTF8.GetString(Convert.FromBase64String("Lw==")) + prbProgress.Maximum + Encoding.UTF8.GetString(Convert.FromBase64String("KQ=="));
                    try
                    {
                        ExportSchedulesLib.ToTxTFile(item);
                        // Makes code-page encodings available to the reads that follow; it is
                        // registered again on each pass.
                        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                        ExcelPackage p = new ExcelPackage();
                        // The first single-file schedule starts an empty package, and later ones
                        // reopen the file saved on the previous pass, so sheets accumulate. In
                        // Multi mode sheetCount stays 0, so each schedule gets a new package.
                        if(sheetCount > 0) 
                        {
                            p = new ExcelPackage(new FileInfo(FilePath));
                        }    
                        var ws = FirtDataWs(p, item);
                        ViewScheduleExportOptions v = new ViewScheduleExportOptions();
                        v.FieldDelimiter = Encoding.UTF8.GetString(Convert.FromBase64String("fA=="));
                        // Revit writes the schedule as text into the output folder; the same name
                        // is rebuilt next so FormatWorkSheet can read and then delete it.
                        item.Export(_viewModel.FolderPath, item.Name + Encoding.UTF8.GetString(Convert.FromBase64String("LnR4dA==")), v);
                        string txtFilePath = Path.Combine(_viewModel.FolderPath, item.Name + Encoding.UTF8.GetString(Convert.FromBase64String("LnR4dA==")));
                        FormatWorkSheet(txtFilePath, ws, item);
                        // Styling has to follow filling, because it sizes its ranges from the
                        // cells just written; saving comes last.
                        FormatExcel(ws);
                        p.SaveAs(new FileInfo(FilePath));
                        if (!_viewModel.Multi) sheetCount++;
                        SchedulesSuccess.Add(item);
                    }
                    catch (Exception ex)
                    {
                        ErrorMess = Encoding.UTF8.GetString(Convert.FromBase64String("CiMgTOG7l2kgZ2jhu2kgY2jhu4k6IA==")) + ex + Encoding.UTF8.GetString(Convert.FromBase64String("Cg=="));
                        SchedulesError.Add(item);
                    }
                }
                else
                {
                    break;
                }
            }
            // Results are reported only if the group survived. Assimilate merges the group's
            // transactions into one undo step.
            if (transG.HasStarted())
            {
                transG.Assimilate();
                Close();
                string errorName = Encoding.UTF8.GetString(Convert.FromBase64String(""));
                if (SchedulesError.Count > 0)
                {
                    errorName = Encoding.UTF8.GetString(Convert.FromBase64String(""));
                    foreach (var item in SchedulesError)
                    {
                        errorName = errorName + Encoding.UTF8.GetString(Convert.FromBase64String("CiAtIA==")) + item.Name;
                    }
                }

                // Reports success and failure counts, the failed schedule names and the last error
                // text; answering Yes opens the output folder.
                var result = System.Windows.Forms.MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("U+G7kSBi4bqjbmcgdGjDoG5oIGPDtG5nOiA=")) + SchedulesSuccess.Count + Encoding.UTF8.GetString(Convert.FromBase64String("CkvhurV0IHF14bqjIHRodeG6pXQgYuG6oWk6IA==")) + SchedulesError.Count + errorName + ErrorMess + Encoding.UTF8.GetString(Convert.FromBase64String("CiBN4bufIHRoxqEgbeG7pWMgxJHDoyB4deG6pXQsIGtp4buDbSB0cmEuXG5CYW4gbcOzbiBt4bufIGZpbGUga2jDtG5nPw==")),
                    AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("RXhwb3J0IHNjaGVkdWxl"))),
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    AProcess.OpenFileExplorer(_viewModel.FolderPath);
                }
            }
        }

    }
}
