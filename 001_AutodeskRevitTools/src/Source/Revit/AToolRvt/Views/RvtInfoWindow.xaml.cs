/*
 * Code-behind of the main file list, whose buttons and drops call RvtInfoViewModel and then
 * refresh the title or the open states. It also opens the folders of selected files, starts a
 * chosen Revit.exe on a file, removes rows, and runs the settings and rename dialogs modally,
 * applying their results after they close. Most handlers swallow exceptions, so a failing action
 * leaves the list as it was up to that point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;


namespace TELRANOR;

public partial class RvtInfoWindow : Window
{
    RvtInfoViewModel _viewModel;
    readonly GDConstraint _gdConstraint = new GDConstraint();


    public RvtInfoWindow(RvtInfoViewModel viewModel)
    {
        InitializeComponent();
        _viewModel= viewModel;
        DataContext = viewModel;
    }

    /// <summary>
    /// The dialog is modal, so UpdateRevitButton runs after it closes and picks up a changed
    /// Autodesk folder for every row's launch buttons.
    /// </summary>
    private void Setting_OnClick(object sender, RoutedEventArgs e)
    {
        SettingInfoViewModel settingInfoViewModel = new SettingInfoViewModel();
        SettingInfoWindow settingInfoWindow = new SettingInfoWindow(settingInfoViewModel);
        settingInfoWindow.ShowDialog();
        _viewModel.UpdateRevitButton();
    }

    private void GetFiles_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.GetFiles();
    }

    /// <summary>
    /// Collects each distinct folder of the selected rows, so two files in one folder open it only
    /// once, and passes each folder to Process.Start. A failure on one folder does not stop the
    /// others.
    /// </summary>
    private void OpenFiles_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            List<string> folders = new List<string>();
            var selected= MyListView.SelectedItems;
            if (selected.Count > 0)
            {
                foreach (var item in selected)
                {
                    if (item is RvtInfoExtension extension)
                    {
                        string folder = extension.FolderPath;
                        if (!folders.Contains(folder))
                        {
                            folders.Add(folder);
                        }
                    }
                }
            }
            if (folders.Any())
            {
                foreach (string folder in folders)
                {
                    try
                    {
                        Process.Start(folder);
                    }
                    catch 
                    {
                       
                    }
                }
            }
        }
        catch (Exception exception)
        {

        }
    }

    /// <summary>
    /// Each launch button is bound to a DataEntity, and nothing starts when its exe path is
    /// missing. If the file is already locked, the list is reloaded instead so the row shows it as
    /// open, rather than starting another Revit on it.
    /// </summary>
    private void ItemButtonClick(object sender, RoutedEventArgs e)
    {
        try
        {
            Message01.MessageQueue.Enqueue("Đang mở File, vui lòng đợi trong giây lát...");
            Button btn = sender as System.Windows.Controls.Button;
            var context = btn?.DataContext;
            if (context is DataEntity myObject)
            {
                if (File.Exists(myObject.PathExe))
                {
                    if (RvtInfoLib.IsFileLocked(myObject.FilePath))
                    {
                        _viewModel.Reload();
                        return;
                    }
                    ProcessStartInfo processStartInfo = new ProcessStartInfo(myObject.PathExe);
                    processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // Quotes the file path so that a path containing spaces reaches Revit.exe as
                    // one argument.
                    processStartInfo.Arguments = "\"" + myObject.FilePath + "\"";
                    System.Diagnostics.Process.Start(processStartInfo);
                }
            }
        }
        catch (Exception exception)
        {
            
        }
    }


    private void Reload_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.Reload();
    }

   

    /// <summary>
    /// Accepts only .rvt, .rfa and .rte paths, compared case-sensitively, so a name ending in
    /// ".RVT" is ignored. Reload runs after the try block, so open states are refreshed even when a
    /// drop fails.
    /// </summary>
    private void File_Drop(object sender, System.Windows.DragEventArgs e)
    {
        try
        {
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                string[] paths = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                if (paths != null)
                {
                    foreach (string path in paths)
                    {
                        FileInfo fileInfo = new FileInfo(path);
                        if (fileInfo.Extension.Equals(".rvt") || fileInfo.Extension.Equals(".rfa") ||(fileInfo.Extension.Equals(".rte")))
                        {
                            _viewModel.GetFile(fileInfo);
                        }
                    }
                }
                _viewModel.UpdateTitle();
            }
        }
        catch
        {
            
        }
        _viewModel.Reload();
    }

    /// <summary>
    /// Removes the row whose delete button was clicked and leaves the file on disk untouched.
    /// </summary>
    private void Delete_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            Button btn = sender as System.Windows.Controls.Button;
            var context = btn?.DataContext;
            if (context is RvtInfoExtension myObject)
            {
                _viewModel.AllFileExtensions.Remove(myObject);
                _viewModel.UpdateTitle();
            }
        }
        catch 
        {
        }
    }

    /// <summary>
    /// Copies the selected rows to a list first, because removing items from AllFileExtensions
    /// changes SelectedItems and would break a direct enumeration of it.
    /// </summary>
    private void DeleteMany_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            List<RvtInfoExtension> deleteItems = new List<RvtInfoExtension>();
            var selected = MyListView.SelectedItems;
            if (selected.Count > 0)
            {
                foreach (var item in selected)
                {
                    if (item is RvtInfoExtension extension)
                    {
                        deleteItems.Add(extension);

                    }
                }
            }

            if (deleteItems.Any())
            {
                foreach (var item in deleteItems)
                {
                    try
                    {
                        _viewModel.AllFileExtensions.Remove(item);
                    }
                    catch (Exception exception)
                    {

                    }
                }
            }
            _viewModel.UpdateTitle();
        }
        catch 
        {
        }
    }

    /// <summary>
    /// Sends only selected files that IsFileLocked does not report as locked to the rename dialog.
    /// After it closes, each listed entry whose DocId matches an item in AllFilesRenamed takes that
    /// item's FileName and FilePath. With no selection, or only locked files, a notice is shown
    /// instead, and the return after the dialog skips it.
    /// </summary>
    private void RenameFiles_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            var selected = MyListView.SelectedItems;
            if (selected.Count > 0)
            {
                List<RvtInfoExtension> renameItems = new List<RvtInfoExtension>();
                foreach (var item in selected)
                {
                    if (item is RvtInfoExtension extension)
                    {
                        if (!RvtInfoLib.IsFileLocked(extension.FilePath))
                        {
                            renameItems.Add(extension);
                        }
                    }
                }
                if (renameItems.Any())
                {
                    RenameInfoViewModel viewModel = new RenameInfoViewModel(renameItems);
                    RenameInfoWindow renameInfoWindow= new RenameInfoWindow(viewModel);
                    renameInfoWindow.ShowDialog();
                    List<RvtInfoExtension> renamed = viewModel.AllFilesRenamed;
                    if (renamed.Any())
                    {
                        foreach (RvtInfoExtension file in _viewModel.AllFileExtensions)
                        {
                            if (renamed.Any(f=>f.DocId.Equals(file.DocId)))
                            {
                                RvtInfoExtension newItem = renamed.FirstOrDefault(f => f.DocId.Equals(file.DocId));
                                if (newItem != null)
                                {
                                    file.FileName = newItem.FileName;
                                    file.FilePath = newItem.FilePath;
                                }

                            }
                        }
                    }
                    return;
                }
            }
            MessageBox.Show("Vui lòng lựa chọn các file muốn đổi tên.\nBạn chỉ có thể đổi tên các file chưa được mở.", "Thông báo!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        catch
        {
        }
    }
}
