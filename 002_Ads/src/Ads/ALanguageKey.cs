namespace Ads
{
    /// <summary>Language keys of the tool palette (the all-tools list).</summary>
    public static class ALanguageKey
    {
        public const string ToolPalette_Tab_AButton_NotYetFeature = "ToolPalette_Tab_AButton_NotYetFeature";

        /// <summary>The text of the guide button: the window opens a guide when a row shows it.</summary>
        public const string ToolPalette_Tab_AButton_Guide = "AllTool_Source_Open_Button_Content";
    }
}
