// Stand-in for Revit's colour picker (Autodesk.Revit.UI.ColorSelectionDialog): no dialog here, the
// selected colour is the original one unless the caller (host or test) sets SelectedColor.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public partial class ColorSelectionDialog
    {
        public Color OriginalColor { get; set; }

        private Color _selected;

        public Color SelectedColor
        {
            get => _selected ?? OriginalColor;
            set => _selected = value;
        }

        public ItemSelectionDialogResult Show() => ItemSelectionDialogResult.Confirmed;
    }

    public enum ItemSelectionDialogResult
    {
        Canceled,
        Confirmed
    }
}
