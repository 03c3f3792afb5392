using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TELRANOR
{
    /// <summary>The file and folder pickers of AToolRvt (the two that Ads.OfficeUtils also has).</summary>
    public static class OfficeUtils
    {
        /// <summary>Paths chosen in a multi-select file picker; null on cancel.</summary>
        public static List<string> GetListPathDialog(string title, string filter)
        {
            using (var dialog = new OpenFileDialog { Title = title, Filter = filter, Multiselect = true })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames.ToList() : null;
            }
        }

        /// <summary>The folder chosen; "" on cancel.</summary>
        public static string GetFolderDialog(string title, bool showNewFolderButton)
        {
            using (var dialog = new FolderBrowserDialog { Description = title, ShowNewFolderButton = showNewFolderButton })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath ?? "" : "";
            }
        }
    }
}
