/*
 * Plain settings object for the door detailing options. It holds the target view and scale, cut
 * symbol, tag, dimensions, numbering prefix and start, sheet title block and legend. Most options
 * are paired with a Check flag that turns them on or off.
 */
namespace Ads
{
    public class TrienKhaiCuaSetting
    {
        public string ViewTrienKhai { get; set; }
        public string ViewScale { get; set; }
        public string ViewScaleCustom { get; set; }
        public bool CheckCutSymbol { get; set; }
        public string SelectedCutSymbol { get; set; }
        public bool CheckTag { get; set; }
        public string TagType { get; set; }
        public string SelectedTagSymbol { get; set; }
        public bool CheckDim { get; set; }
        public string SelectedDim { get; set; }
        public string Prefix { get; set; }
        /// <summary>
        /// The numbering start is kept as text, so any parsing is up to whoever reads the setting.
        /// </summary>
        public string NumStart { get; set; }
        public bool CheckDetailDim { get; set; }
        public bool CheckSheet { get; set; }
        public string SelectedTitleblock { get; set; }
        public bool CheckLegend { get; set; }
        public string SelectedLegend { get; set; }
    }
}
