/*
 * Code-behind for a WPF window that lists families queued for upload, bound to an
 * UploadFamilyViewModel. Per-item buttons find their FamilyUploadExtension through the clicked
 * button's DataContext, then show its details, open a tag editor, replace its image or remove it.
 * Adding a family goes through the owner view model's external event, and uploading starts an
 * asynchronous task. Closing the window restores the hub window and deletes the temporary image
 * folder. Most handlers swallow exceptions, so failures leave the list unchanged without telling
 * the user.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Ads
{
    public partial class UploadFamilyWindow : Window
    {
        /// <summary>
        /// Shared with the bindings as DataContext; its inner ViewModel holds the external event
        /// and the tag list.
        /// </summary>
        internal UploadFamilyViewModel _viewModel;
        /// <summary>
        /// Set back to Normal state when this window closes.
        /// </summary>
        internal OnlineFamilyHubWindow _hubWindow;
        public UploadFamilyWindow(UploadFamilyViewModel viewModel, OnlineFamilyHubWindow onlineFamilyHubWindow)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = _viewModel;
            // Constructed with null here only to read the window icon.
            AConstraint constraint = new AConstraint(null);
            Icon = constraint.IconWindow;
            Title = AToolLanguage.GetString("");
            _hubWindow = onlineFamilyHubWindow;
        }
        private void ButtonAdd_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                _viewModel.ViewModel.PrepareAddFamily();
                // EventRaise is set before Raise so the chosen action is already in place when the
                // queued external event runs.
                _viewModel.EventRaise = RaiseEnum.AddFamily;
                _viewModel.ViewModel.ExEventUpload.Raise();
            }
            catch (Exception)
            {
                // ignored
            }
        }
        private void ButtonUpload_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The task is not awaited, so this catch only sees exceptions thrown before its
                // first await; later failures go unobserved here.
                var task = _viewModel.UploadFamiliesAsync(Snackbar, LoadingProgress);
            }
            catch 
            {
                // ignored
            }
        }
        private void ButtonInfo_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                // A null result, from a non-button sender or a row of another type, makes the
                // handler do nothing.
                var data = button?.DataContext as FamilyUploadExtension;
                if (data != null)
                {
                    var info = "" + data.Name + "" + data.Id
                               + "" + data.Category + "" + data.Size + ""
                               + data.RevitVersion + "" + data.Owner + "" + data.Copyright;
                    MessageBox.Show(info, "", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch {  
                // ignored
            }
        }

        private void ButtonDeleteItem_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                var data = button?.DataContext as FamilyUploadExtension;
                if (data != null)
                {
                    // Both paths are read before the item leaves the collection.
                    var pathUpload = data.PathUpload;
                    var pathImage = data.ImagePath;
                    _viewModel.AllFamilyUpload.Remove(data);
                    // The status text is refreshed with the remaining count after removal.
                    _viewModel.Status = "" + _viewModel.AllFamilyUpload.Count;
                    // Remove file if exists
                    if (File.Exists(pathUpload))
                    {
                        File.Delete(pathUpload);
                    }
                    // The image file is deleted only when its path begins with the temp folder
                    // path, so images the user picked elsewhere stay on disk.
                    if (File.Exists(pathImage) && pathImage.StartsWith(_viewModel.PathImageTemp))
                    {
                        File.Delete(pathImage);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        private void ButtonAddTag_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                var data = button?.DataContext as FamilyUploadExtension;
                if (data != null)
                {
                    var viewmodel = new AddTagsViewModel(data, _viewModel.ViewModel.AllTags);
                    var addTagsWindow = new AddTagsWindow(viewmodel);
                    // Show is non-modal, so this window stays usable while tags are edited.
                    addTagsWindow.Show();
                }
            }
            catch {  
                // ignored
            }
        }

        private void UploadFamilyWindow_OnClosed(object sender, EventArgs e)
        {
            try
            {
                _hubWindow.WindowState = WindowState.Normal;
                // Removes any temporary images still left after the upload session.
                DirUtils.DeleteDirectory(_viewModel.PathImageTemp);
            }
            catch {  
                // ignored
            }
        }

        private void ButtonReloadImage_OnClick(object sender, RoutedEventArgs e)
        {
            try {
                var button = sender as Button;
                var data = button?.DataContext as FamilyUploadExtension;
                if (data != null)
                {
                    // A null or empty result means no file was chosen, and the item keeps its old
                    // image.
                    var result = OfficeUtils.GetPathDialog("", "", false);
                    // If user selects a new file, update the image path
                    if (!string.IsNullOrEmpty(result))
                    {
                        // Update the property in the data object (replace previous image)
                        data.ImagePath = result;
                        data.BitmapImage = GetImageFamilyType.LoadBitmapImage(result);
                    }
                }
            } catch {
                // ignored
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = (TextBox)sender;
            var textLength = textBox.Text.Length;
            // The length is checked before the new text is added, so input stops once the box
            // already holds 18 characters.
            if (textLength >= 18)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput2(object sender, TextCompositionEventArgs e)
        {
            var textBox = (TextBox)sender;
            var textLength = textBox.Text.Length;
            // Same limit rule as the handler above, but at 100 characters.
            if (textLength >= 100)
            {
                e.Handled = true;
            }
        }

        private void TbName_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var textBox = (TextBox)sender;
                var data = (textBox != null ? textBox.DataContext : null) as FamilyUploadExtension;
                if (data != null)
                {
                    // Copies the text into the item on every change, so its Name always matches
                    // what is typed.
                    data.Name = textBox.Text;
                }
            }
            catch {  
                // ignored
            }
        }

        private void TbCopyright_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var textBox = (TextBox)sender;
                var data = (textBox != null ? textBox.DataContext : null) as FamilyUploadExtension;
                if (data != null)
                {
                    data.Copyright = textBox.Text;
                }
            }
            catch {  
                // ignored
            }
        }

    }
}
