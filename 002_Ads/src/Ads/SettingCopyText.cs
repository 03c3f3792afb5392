/*
 * Plain settings record for the copy-text tool: mode flags, the chosen category and parameter as
 * strings, and the tolerance value.
 */
using Autodesk.Revit.DB;

namespace Ads
{
    public class SettingCopyText
    {
        public bool IsAuto { get; set; }
        public bool IsPick { get; set; }
        public string SelectedCategory { get; set; }
        public string SelectedParameter { get; set; }
        public double SaiSo { get; set; }

        public SettingCopyText()
        {
            
        }
    }
}
