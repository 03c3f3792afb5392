/*
 * Code-behind for the window that lists Revit files (.rvt, .rfa, .rft). Each handler reads either
 * the ListView selection or the DataContext of the clicked card, then hands the work to the
 * RvtInfoViewModel passed to the constructor. That view model is both the window's DataContext and
 * the only state the handlers share. Removing, renaming and dropping files change the view model's
 * AllFileExtensions and then call RefreshListView or ReloadListInFolder so the list shows the
 * change. Most handlers swallow exceptions, so a failure leaves the window open with no message.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using IWshRuntimeLibrary;
using MaterialDesignThemes.Wpf;
using File = System.IO.File;

namespace Ads
{
    public partial class RvtInfoWindow
    {
        #region Private Fields

        /// <summary>
        /// Holds the same view model object that is set as DataContext, so changes made here are
        /// the ones the bindings show.
        /// </summary>
        private RvtInfoViewModel _viewModel;
        private readonly AConstraint _aConstraint = new AConstraint();

        #endregion


        public RvtInfoWindow(RvtInfoViewModel viewModel)
        {
            InitializeComponent();

            // Applies the saved colour theme to this window's brushes before it is shown.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = _aConstraint.IconWindow;
        }

        /// <summary>
        /// Button Setting in Rvt info window
        /// </summary>
        private void Setting_OnClick(object sender, RoutedEventArgs e)
        {
            // The settings dialog is modal, so CurrentFilter runs only after it closes and then
            // picks up any saved change.
            SettingInfoViewModel settingViewModel = new SettingInfoViewModel();
            SettingInfoWindow settingWindow = new SettingInfoWindow(settingViewModel);
            settingWindow.ShowDialog();
            _viewModel.CurrentFilter();
        }

        /// <summary>
        /// Button Get Files in Rvt info window
        /// </summary>
        private void GetFiles_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.ShowSelectedFiles();
        }

        /// <summary>
        /// Button Open Files in Rvt info window
        /// </summary>
        private void OpenFiles_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Distinct folders of the selected files: selecting three files from one folder
                // opens that folder once, not three times.
                List<string> openPath = new List<string>();
                var selectedItems = ListViewFiles.SelectedItems;

                if (selectedItems.Count > 0)
                {
                    foreach (var selectedItem in selectedItems)
                    {
                        // Selected items that are not RvtInfoExtension are skipped.
                        if (selectedItem is RvtInfoExtension extension)
                        {
                            string path = extension.FolderPath;
                            if (!openPath.Contains(path))
                            {
                                openPath.Add(path);
                            }
                        }
                    }
                }

                if (openPath.Any())
                {
                    foreach (var path in openPath)
                    {
                        // Each folder is opened in its own try, so one folder that fails to open
                        // does not stop the rest.
                        try
                        {
                            AProcess.OpenFolderInExplorer(path);
                        }
                        catch { }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scans every running process and returns true on the first whose main module path
        /// contains pathExe as a substring; it shows that path in a message box before returning.
        /// </summary>
        public bool IsProcessOpen(string pathExe)
        {
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if (process.Modules[0].FileName.Contains(pathExe))
                    {
                        MessageBox.Show(process.Modules[0].FileName);
                        return true;
                    }
                }
                catch { } // a protected process refuses its modules: pass it over
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any running process has the name "Revit"; pathExe is not read.
        /// </summary>
        public bool ProcessIsRun(string pathExe)
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName.Equals("Revit"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Button in card in listView in Rvt info window
        /// </summary>
        private void ItemButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The success message is queued before any of the checks below run.
                Snackbar1.MessageQueue.Enqueue("Opened successfully!");
                var theButton = sender as Button;
                // The card's DataContext is cast to DataEntity; a null sender or context leaves
                // dataEntity null and nothing is launched.
                var dataEntity = (DataEntity)theButton?.DataContext;
                if (dataEntity != null)
                {
                    if (File.Exists(dataEntity.PathExe))
                    {
                        // A locked file is not opened; the list is reloaded instead, and the
                        // method returns without starting a process.
                        if (RvtInfoLib.IsFileLocked(dataEntity.FilePath))
                        {
                            _viewModel.ReloadListInFolder();
                            return;
                        }
                        ProcessStartInfo startInfo = new ProcessStartInfo(dataEntity.PathExe);
                        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        // The file path is wrapped in quotes so a path containing spaces reaches
                        // the executable as one argument.
                        startInfo.Arguments = "\"" + dataEntity.FilePath + "\"";

                        startInfo.UseShellExecute = true;
                        Process.Start(startInfo);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Button in top right in Rvt info window
        /// </summary>
        private void Reload_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.ReloadListInFolder();
        }

        /// <summary>
        /// Drag files in listview in Rvt info window
        /// </summary>
        private void File_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // Check that the dragged data contains files
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] fileInfos = (string[])e.Data.GetData(DataFormats.FileDrop);
                    if (fileInfos != null)
                    {
                        foreach (var file in fileInfos)
                        {
                            FileInfo fileInfo = new FileInfo(file);

                            // The extension test is an exact, case-sensitive match, so only files
                            // ending in exactly ".rvt", ".rfa" or ".rft" are read.
                            if (fileInfo.Extension.Equals(".rvt") || fileInfo.Extension.Equals(".rfa") || fileInfo.Extension.Equals(".rft"))
                            {
                                _viewModel.GetInfoFromFiles(fileInfo);
                            }
                        }
                    }

                    // Refreshes the list once after all dropped files are read, not once per file.
                    _viewModel.RefreshListView();
                }
            }
            catch
            {
            }
            // Sits outside the try, so the folder list is reloaded even when reading a dropped
            // file threw.
            _viewModel.ReloadListInFolder();
        }

        /// <summary>
        /// Button delete in listview in Rvt info window
        /// </summary>
        private void Delete_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var theButton = sender as Button;
                // Removes the card's item from the in-memory list only; the file on disk is
                // untouched.
                var rvtFile = (RvtInfoExtension)theButton?.DataContext;
                _viewModel.AllFileExtensions.Remove(rvtFile);
                _viewModel.RefreshListView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Button delete selected files in Rvt info window
        /// </summary>
        private void DeleteMany_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copies the selection first, because removing items from the bound collection
                // also changes SelectedItems, which would break the loop if it enumerated
                // SelectedItems directly.
                var deleteList = new List<RvtInfoExtension>();
                var selectedItems = ListViewFiles.SelectedItems;

                // Check if there are selected items
                if (selectedItems.Count > 0)
                {
                    foreach (var selectedItem in selectedItems)
                    {
                        if (selectedItem is RvtInfoExtension extension)
                        {
                            deleteList.Add(extension);
                        }
                    }
                }

                if (deleteList.Any())
                {
                    foreach (var file in deleteList)
                    {
                        try
                        {
                            // Each removal has its own try, so one failure does not stop the
                            // others from being removed.
                            _viewModel.AllFileExtensions.Remove(file);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                _viewModel.RefreshListView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Button Rename in Rvt info window
        /// </summary>
        private void RenameFiles_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var selectedItems = ListViewFiles.SelectedItems;

                if (selectedItems.Count > 0)
                {
                    List<RvtInfoExtension> selectedFiles = new List<RvtInfoExtension>();
                    foreach (var selectedItem in selectedItems)
                    {
                        if (selectedItem is RvtInfoExtension rvtFileExtension)
                        {
                            // Locked files are left out of the rename, so the dialog receives only
                            // files it can change.
                            if (!RvtInfoLib.IsFileLocked(rvtFileExtension.FilePath))
                            {
                                selectedFiles.Add(rvtFileExtension);
                            }
                        }
                    }

                    if (selectedFiles.Any())
                    {
                        RenameInfoViewModel renameViewModel = new RenameInfoViewModel(selectedFiles);
                        RenameInfoWindow renameWindow = new RenameInfoWindow(renameViewModel);
                        renameWindow.ShowDialog();

                        // After the modal dialog closes, each renamed file is matched to its list
                        // entry by DocId, and the new name and path are copied onto that entry.
                        var renamedFiles = renameViewModel.AllFilesRenamed;
                        if (renamedFiles.Any())
                        {
                            foreach (var file in _viewModel.AllFileExtensions)
                            {
                                if (renamedFiles.Any(f => f.DocId.Equals(file.DocId)))
                                {
                                    var renamed = renamedFiles.FirstOrDefault(f => f.DocId.Equals(file.DocId));
                                    if (renamed != null)
                                    {
                                        file.FileName = renamed.FileName;
                                        file.FilePath = renamed.FilePath;
                                    }
                                }
                            }
                        }
                        // Returns here, so the warning below appears only when nothing is selected
                        // or every selected file is locked.
                        return;
                    }
                }
                MessageBox.Show("Not selected store files!", AToolLanguage.GetString("Notification"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch
            {
            }

        }
    }
}
