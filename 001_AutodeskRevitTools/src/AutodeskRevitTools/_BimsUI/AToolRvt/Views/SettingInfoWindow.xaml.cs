/*
 * Code-behind for the settings dialog. It forwards folder choices and saves to
 * SettingInfoViewModel, and it adds or removes an "Open with AToolRvt" Explorer verb under
 * HKEY_CLASSES_ROOT for the Revit.Project, Revit.Template and Revit.Family classes. The verb runs
 * AToolRvt.exe with the clicked file as its argument, and App receives that argument at startup.
 * Each folder change clears the selected Revit and calls GetRevits again. Registry edits need
 * administrator rights: on success the process exits so the tool is started again, and on failure
 * a warning asks the user to run as administrator.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace TELRANOR
{
    /// <summary>
    /// Interaction logic for SettingInfoWindow.xaml
    /// </summary>
    public partial class SettingInfoWindow
    {

        /// <summary>
        /// The same object as DataContext, so changes made here appear in the window's bindings.
        /// </summary>
        private readonly SettingInfoViewModel _viewModel;
        /// <summary>
        /// Chooses which of the three registry key pairs AddContextMenuItem writes.
        /// </summary>
        public enum MyEnum
        {
            RVT = 0,
            RFA = 1,
            RTE = 2
        }
        /// <summary>
        /// Verb keys relative to HKEY_CLASSES_ROOT. Each Command path below is the command subkey
        /// of the matching verb key, and its default value holds the command line.
        /// </summary>
        private const string MenuNameRvt = @"Revit.Project\shell\AToolRvt";
        private const string MenuNameRte = @"Revit.Template\shell\AToolRvt";
        private const string MenuNameRfa = @"Revit.Family\shell\AToolRvt";
        private const string CommandRvt = @"Revit.Project\shell\AToolRvt\command";
        private const string CommandRte = @"Revit.Template\shell\AToolRvt\command";
        private const string CommandRfa = @"Revit.Family\shell\AToolRvt\command";
        /// <summary>
        /// Supplies the folders for the executable and for the menu icon.
        /// </summary>
        private readonly GDConstraint _gdConstraint = new GDConstraint();
        public SettingInfoWindow(SettingInfoViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void SelectFolder_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var folder = OfficeUtils.GetFolderDialog("ATool - Chọn Folder", false);
            // An empty result means the dialog was cancelled, so the current settings stay
            // unchanged.
            if(string.IsNullOrEmpty(folder)) return;
            // Folder is set and Revit cleared before GetRevits runs, so GetRevits runs with the
            // new folder and no selection left over.
            _viewModel.Folder = folder;
            _viewModel.Revit = "";
            _viewModel.GetRevits();
            
        }

        private void Save_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var result = _viewModel.SaveSetting();
            // The window stays open when SaveSetting returns false.
            if(result) Close();
        }

        private void UIElement_OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Each key release clears the selection and calls GetRevits again.
            _viewModel.Revit = "";
            _viewModel.GetRevits();
        }

        private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Resets to the default Autodesk install folder and rescans.
            _viewModel.Folder = "C:\\Program Files\\Autodesk";
            _viewModel.Revit = "";
            _viewModel.GetRevits();
        }

        private void AddShell_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Explorer replaces %1 with the clicked file's path. The quotes keep a path that
            // contains spaces as one argument.
            var dll = Path.Combine(_gdConstraint.DllFolder, "AToolRvt.exe");
            var rvtResult = AddContextMenuItem(MyEnum.RVT, "Open with AToolRvt", dll + " \"%1\"");
            var rteResult = AddContextMenuItem(MyEnum.RTE, "Open with AToolRvt", dll + " \"%1\"");
            var rfaResult = AddContextMenuItem(MyEnum.RFA, "Open with AToolRvt", dll + " \"%1\"");
            // All three registrations must succeed for the success path. After a partial failure,
            // the keys that were already written stay in place.
            if (rvtResult && rteResult && rfaResult)
            {
                System.Windows.MessageBox.Show("Thêm vào Menu thành công\nKhởi động lại phần mềm trước khi sử dụng.", "Thông báo!",System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                Environment.Exit(1);
            }
            else
            {
                System.Windows.MessageBox.Show("Tính năng này yêu cầu quyền quản trị viên!\nVui lòng khởi động chương trình với lựa chọn Run as administrator.", "Thông báo!",System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }
        
        /// <summary>
        /// Writes the verb's display text, icon and MultiSelectModel values to the verb key, then
        /// writes the command line to its command subkey. CreateSubKey opens an existing key or
        /// creates a new one, so running again overwrites the values. Any exception, such as
        /// lacking write access to HKEY_CLASSES_ROOT, yields false.
        /// </summary>
        private bool AddContextMenuItem(MyEnum type, string menuName, string menuCommand)
        {
            var isSuccess = false;
            RegistryKey menu = null;
            RegistryKey command = null;
            RegistryKey icon = null;
            try
            {
                switch (type)
                {
                    case MyEnum.RVT:
                        menu = Registry.ClassesRoot.CreateSubKey(MenuNameRvt);
                        // An empty value name sets the key's default value, which Explorer shows
                        // as the menu text.
                        menu?.SetValue("", menuName);
                        icon = Registry.ClassesRoot.CreateSubKey(MenuNameRvt);
                        icon?.SetValue("Icon", Path.Combine(_gdConstraint.ImageFolder, "ATool16px.ico"));
                        icon = Registry.ClassesRoot.CreateSubKey(MenuNameRvt);
                        icon?.SetValue("MultiSelectModel", "Player");
                        command = Registry.ClassesRoot.CreateSubKey(CommandRvt);
                        command?.SetValue("", menuCommand);
                        break;
                    case MyEnum.RTE:
                        menu = Registry.ClassesRoot.CreateSubKey(MenuNameRte);
                        menu?.SetValue("", menuName);
                        icon = Registry.ClassesRoot.CreateSubKey(MenuNameRte);
                        icon?.SetValue("Icon", Path.Combine(_gdConstraint.ImageFolder, "ATool16px.ico"));
                        icon = Registry.ClassesRoot.CreateSubKey(MenuNameRte);
                        icon?.SetValue("MultiSelectModel", "Player");
                        command = Registry.ClassesRoot.CreateSubKey(CommandRte);
                        command?.SetValue("", menuCommand);
                        break;
                    case MyEnum.RFA:
                        menu = Registry.ClassesRoot.CreateSubKey(MenuNameRfa);
                        menu?.SetValue("", menuName);
                        icon = Registry.ClassesRoot.CreateSubKey(MenuNameRfa);
                        icon?.SetValue("Icon", Path.Combine(_gdConstraint.ImageFolder, "ATool16px.ico"));
                        icon = Registry.ClassesRoot.CreateSubKey(MenuNameRfa);
                        icon?.SetValue("MultiSelectModel", "Player");
                        command = Registry.ClassesRoot.CreateSubKey(CommandRfa);
                        command?.SetValue("", menuCommand);
                        break;
                }
                // Reached only when no call threw. Null keys from CreateSubKey are skipped by ?.
                // and still count as success.
                isSuccess = true;
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            finally
            {
                // Closes the handles whether or not writing failed.
                menu?.Close();
                icon?.Close();
                command?.Close();
            }
            return isSuccess;
        }

        /// <summary>
        /// Deletes each command subkey before its verb key, because DeleteSubKey throws on a key
        /// that still has subkeys. OpenSubKey only checks that the key exists, and its handle is
        /// closed before deletion. Absent keys are skipped, so removing twice still succeeds.
        /// </summary>
        private void DeleteShell_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Delete command
                var managedOldCommand = Registry.ClassesRoot.OpenSubKey(CommandRvt);
                if (managedOldCommand != null)
                {
                    managedOldCommand.Close();
                    Registry.ClassesRoot.DeleteSubKey(CommandRvt);
                }

                // Delete menu
                var managedOldMenuRvt = Registry.ClassesRoot.OpenSubKey(MenuNameRvt);
                if (managedOldMenuRvt != null)
                {
                    managedOldMenuRvt.Close();
                    Registry.ClassesRoot.DeleteSubKey(MenuNameRvt);
                }
                
                // Delete command
                var managedOldCommandRte = Registry.ClassesRoot.OpenSubKey(CommandRte);
                if (managedOldCommandRte != null)
                {
                    managedOldCommandRte.Close();
                    Registry.ClassesRoot.DeleteSubKey(CommandRte);
                }

                // Delete menu
                var managedOldMenuRte = Registry.ClassesRoot.OpenSubKey(MenuNameRte);
                if (managedOldMenuRte != null)
                {
                    managedOldMenuRte.Close();
                    Registry.ClassesRoot.DeleteSubKey(MenuNameRte);
                }

                // Delete command
                var managedOldCommandRfa = Registry.ClassesRoot.OpenSubKey(CommandRfa);
                if (managedOldCommandRfa != null)
                {
                    managedOldCommandRfa.Close();
                    Registry.ClassesRoot.DeleteSubKey(CommandRfa);
                }

                // Delete menu
                var managedOldMenuRfa = Registry.ClassesRoot.OpenSubKey(MenuNameRfa);
                if (managedOldMenuRfa != null)
                {
                    managedOldMenuRfa.Close();
                    Registry.ClassesRoot.DeleteSubKey(MenuNameRfa);
                }
                System.Windows.MessageBox.Show("Xóa khỏi Menu thành công\nKhởi động lại phần mềm trước khi sử dụng.", "Thông báo!",System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                // Exits after a successful removal, the same way the add path does.
                Environment.Exit(1);
            }
            catch (Exception)
            {
                // Every exception gets the administrator message, whatever its cause.
                System.Windows.MessageBox.Show("Tính năng này yêu cầu quyền quản trị viên!\nVui lòng khởi động chương trình với lựa chọn Run as administrator.", "Thông báo!",System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
            
        }
    }
}
