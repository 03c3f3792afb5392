/*
 * Wraps Windows file and folder pickers and a file-name helper. Each dialog method shows its
 * dialog modally and turns a cancel into an empty result, but the form differs: an empty string
 * for single-file, save and folder picks, null for multi-file picks. The save dialog comes from
 * Microsoft.Win32 while the open and folder dialogs come from Windows Forms, which is why one
 * result is compared against true and the others against DialogResult.OK.
 */
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;
using System.Windows.Forms;
using System.Linq;
using Microsoft.Win32;
using MessageBox = System.Windows.Forms.MessageBox;
using FileDialog = System.Windows.Forms.FileDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace Ads
{
    public static class OfficeUtils
    {
        internal static string GetFileName(this string filePath, bool includeExtension = true)
        {
            // Null or empty input is returned as is instead of being passed to Path.
            if (string.IsNullOrEmpty(filePath))
                return filePath;

            return includeExtension ? Path.GetFileName(filePath) : Path.GetFileNameWithoutExtension(filePath);
        }

        internal static string GetPathSaveExcelFile(string title, string fileName, string filter = "All files|*.*")
        {
            string filePath = "";
            SaveFileDialog openFileDialog = new SaveFileDialog
            {
                Filter = filter,
                Title = title,
                FileName = fileName
            };
            // This ShowDialog returns a nullable bool, so a closed or cancelled dialog leaves
            // filePath empty and the method returns an empty string.
            if (openFileDialog.ShowDialog() == true)
            {
                filePath = openFileDialog.FileName;
            }

            if (string.IsNullOrEmpty(filePath))
            {
                return "";
            }

            return filePath;
        }

        public static string GetPathDialog(string title, string filter = "All files|*.*", bool isShowMess = false)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                Title = title,
                Filter = filter
            };
            DialogResult result = openFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                if (isShowMess)
                {
                    // The optional notice shows only when the user did not confirm; either way the
                    // caller receives an empty string.
                    MessageBox.Show(SolvoRoLanguage.GetString("Please select a file."),"Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return string.Empty;
            }
            else
            {
                return openFileDialog.FileName;
            }
        }

        public static List<string> GetListPathDialog(string title, string filter = "All files|*.*", bool isShowMess = false)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                Title = title,
                Filter = filter,
                Multiselect = true
            };
            DialogResult result = openFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                if (isShowMess)
                {
                    MessageBox.Show(SolvoRoLanguage.GetString("Please select a file."), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Unlike GetPathDialog, cancelling here returns null rather than an empty list, so
                // callers must check for null before iterating.
                return null;
            }
            else
            {
                return openFileDialog.FileNames.ToList();
            }
        }

        public static string GetFolderDialog(string title, bool showNewFolderButton)
        {
            string filePath = "";
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = title;
                folderBrowserDialog.ShowNewFolderButton = showNewFolderButton;

                var result = folderBrowserDialog.ShowDialog();
                // A confirmed dialog with a blank path still yields an empty string; the using
                // block disposes the dialog before returning.
                if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                {
                    filePath = folderBrowserDialog.SelectedPath;
                }
            }
            return filePath;
        }
    }
}
