/*
 * Code-behind for a dialog, bound to an ExportScheduleToExcelViewModel, that chooses which
 * schedules to export and a target folder. The OK handler validates the choice against worksheet
 * naming rules and closes the dialog. It then deletes existing workbooks in the folder named after
 * the selected schedules and constructs ExportScheduleToExcelProcess with the same view model. The
 * check-box handlers set IsExport across all schedules or across the current multi-selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OfficeOpenXml;

namespace Ads
{
    public partial class ExportScheduleToExcelWindow : Window
    {
        /// <summary>
        /// This is used here only to supply the window icon.
        /// </summary>
        private readonly AConstraint _aConstraint = new AConstraint(null);
        private ExportScheduleToExcelViewModel _viewModel;

        public ExportScheduleToExcelWindow(ExportScheduleToExcelViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = (ImageSource) _aConstraint.IconWindow;
            Title = AToolLanguage.GetString("ExportScheduleWindow.Title");
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Validation stops at the first failure and keeps the dialog open. It fails when
            // nothing is selected, the folder is missing, a name is over 31 characters (the Excel
            // worksheet name limit), or a name repeats.
            var isAnyExport = _viewModel.AllScheduleExtensions.Any(s => s.IsExport);
            if (isAnyExport == false)
            {
                MessageBox.Show("ExportScheduleWindow.MessAny", AToolLanguage.GetString("ATool.Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!Directory.Exists(_viewModel.FolderPath))
            {
                MessageBox.Show("ExportScheduleWindow.MessFolderNameNotExit", AToolLanguage.GetString("ATool.Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var listScheduleExport = new List<string>();
            // With several schedules selected, each name must be at most 31 characters and unique,
            // since each one becomes a worksheet. For example, two selected schedules both named
            // Walls fail on the second.
            if (_viewModel.AllScheduleExtensions.Count(s => s.IsExport) > 1)
            {
                foreach (var schedule in _viewModel.AllScheduleExtensions)
                {
                    if (schedule.IsExport)
                    {
                        if (schedule.Name.Length>31)
                        {
                            MessageBox.Show("ExportScheduleWindow.MessOneWorksheetNameMinus31Characters", AToolLanguage.GetString("ATool.Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        if (!listScheduleExport.Any(s => s.Equals(schedule.Name)))
                        {
                            listScheduleExport.Add(schedule.Name);
                        }
                        else
                        {
                            MessageBox.Show("ExportScheduleWindow.MessExportCount", AToolLanguage.GetString("ATool.Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }
            }
            
            // A single selected schedule needs only the length check, because there is no other
            // name to clash with.
            if (_viewModel.AllScheduleExtensions.Count(s => s.IsExport) == 1)
            {
                var schedules = _viewModel.AllScheduleExtensions.FirstOrDefault(s => s.IsExport);
                if (schedules?.Name.Length > 31)
                {
                    MessageBox.Show("ExportScheduleWindow.MessOneWorksheetNameMinus31Characters", AToolLanguage.GetString("ATool.Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            
            // The dialog closes before the file work below, and the handler keeps running after
            // Close returns.
            DialogResult = true;
            Close();
            
            var listFileName = new List<string>();
            // Only top-level files whose path contains .xlsx are collected. A selected schedule's
            // old file is deleted when its name without extension matches the schedule name
            // exactly, e.g. Doors.xlsx for a schedule named Doors.
            var fileNames = Directory.GetFiles(_viewModel.FolderPath);
            foreach (var f in fileNames)
            {
                if (f.Contains(".xlsx"))
                {
                    listFileName.Add(f);
                }
            }
            foreach (var schedule in _viewModel.AllScheduleExtensions)
            {
                if (schedule.IsExport)
                {
                    var oldFile = listFileName.FirstOrDefault(s => Path.GetFileNameWithoutExtension(s).Equals(schedule.Name));
                    if (oldFile != null)
                    {
                        File.Delete(oldFile);
                    }
                }
            }

            // The export step receives the same view model, including FolderPath and the IsExport
            // flags.
            var exportScheduleToExcelProcess = new ExportScheduleToExcelProcess(_viewModel);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void SelectFolder_OnClick(object sender, RoutedEventArgs e)
        {
            // A cancelled or empty dialog result leaves the current FolderPath unchanged.
            var folderPath = OfficeUtils.GetFolderDialog("ExportScheduleWindow.MessFolderDialogTitle", true);
            if (!string.IsNullOrEmpty(folderPath))
            {
                _viewModel.FolderPath = folderPath;
            }
        }

        private void CheckAll_OnChecked(object sender, RoutedEventArgs e)
        {
            foreach (var scheduleExtension in _viewModel.AllScheduleExtensions)
            {
                scheduleExtension.IsExport = true;
            }
        }

        private void CheckNone_OnUnchecked(object sender, RoutedEventArgs e)
        {
            foreach (var scheduleExtension in _viewModel.AllScheduleExtensions)
            {
                scheduleExtension.IsExport = false;
            }
        }

        /// <summary>
        /// This only acts when more than one row is selected. The first selected row's IsExport
        /// decides, and every selected row gets the inverse, so if the first is checked, all
        /// selected rows become unchecked.
        /// </summary>
        private void Checked_OnClick(object sender, RoutedEventArgs e)
        {
            if (_viewModel.SelectedScheduleExtensions.Count > 1)
            {
                var scheduleExtension = _viewModel.SelectedScheduleExtensions.FirstOrDefault();
                var isExport = scheduleExtension != null && scheduleExtension.IsExport;
                foreach (var scheduleItem in _viewModel.SelectedScheduleExtensions.ToList()) scheduleItem.IsExport = !isExport;
            }
        }
    }
}
