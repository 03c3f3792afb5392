/*
 * Code-behind for the settings dialog. Its buttons and key events write the folder and the Revit
 * label into the SettingInfoViewModel, then call CheckFolderChange so the view model can
 * re-evaluate the folder. Save closes the window only when the view model accepts the settings. A
 * separate button writes a desktop shortcut to the file-info tool.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using IWshRuntimeLibrary;
using MaterialDesignThemes.Wpf;

namespace Ads
{
    public partial class SettingInfoWindow
    {
        private SettingInfoViewModel _viewModel;
        private readonly AConstraint _AdsConstraint = new AConstraint();

        public SettingInfoWindow(SettingInfoViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);

            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = _AdsConstraint.IconWindow;
            Title = AToolLanguage.GetString("Title2");
        }

        /// <summary>
        /// Select folder button click
        /// </summary>
        private void SelectFolder_OnClick(object sender, RoutedEventArgs e)
        {
            // The folder dialog starts from the configured path; a cancelled dialog returns an
            // empty path and leaves the settings unchanged.
            string path = OfficeUtils.GetFolderDialog(_AdsConstraint.RvtFileName, true);
            if (!string.IsNullOrEmpty(path))
            {
                _viewModel.Folder = path;
                // The Revit label is rebuilt from the configured version each time before
                // CheckFolderChange, and every handler that changes the folder follows this same
                // order.
                _viewModel.Revit = "Revit " + _AdsConstraint.RevitVersion;
                _viewModel.CheckFolderChange();
            }
        }

        /// <summary>
        /// Save setting button click
        /// </summary>
        private void Save_OnClick(object sender, RoutedEventArgs e)
        {
            // When SaveInfo returns false the window stays open so the user can correct the input.
            if (_viewModel.SaveInfo())
            {
                Close();
            }
        }

        private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release in the bound field, so the folder check repeats while the
            // user types.
            _viewModel.Revit = "Revit " + _AdsConstraint.RevitVersion;
            _viewModel.CheckFolderChange();
        }

        /// <summary>
        /// Find button click
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Resets the folder to the configured default path.
            _viewModel.Folder = _AdsConstraint.RvtFileName;
            _viewModel.Revit = "Revit " + _AdsConstraint.RevitVersion;
            _viewModel.CheckFolderChange();
        }

        /// <summary>
        /// Create shortcut in Desktop
        /// </summary>
        private void Desktop_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string shortcutPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Rvt File Info.lnk");
                // Creates the COM object from the given class id and casts it to WshShell; if this
                // fails, the catch below shows the full exception text.
                WshShell wshShell = (WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                IWshShortcut shortcut = (IWshShortcut)wshShell.CreateShortcut(shortcutPath);
                shortcut.Description = "Rvt File Information";
                // The shortcut points to AToolRvt.exe inside the configured RevitInfo folder.
                shortcut.TargetPath = Path.Combine(_AdsConstraint.RevitInfo, "AToolRvt.exe");
                shortcut.Save();

                MessageBox.Show("Create shortcut successfully!", AToolLanguage.GetString("Title"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
    }
}
