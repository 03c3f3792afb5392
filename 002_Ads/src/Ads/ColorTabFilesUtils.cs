/*
 * Colors Revit's document tabs by document. Each open, non-linked document is mapped to the View
 * elements of its open windows, and the TabItems found under the docking manager are matched to
 * those views by tooltip text. Every matched tab then gets a border from a fixed palette, chosen
 * by the document's position. The static IsTabActive flag decides between applying colors and
 * resetting tabs to a zero border. Any exception during the pass is swallowed, so coloring just
 * stops.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xceed.Wpf.AvalonDock;
using Color = System.Windows.Media.Color;


namespace Ads
{
    internal static class ColorTabFilesUtils
    {
        /// <summary>
        /// Read on every ColorTabFilesEvent pass: true paints borders and false strips them. It is
        /// a plain static field, so a change shows only when the event runs again.
        /// </summary>
        public static bool IsTabActive;

        /// <summary>
        /// Builds a new list of 22 opaque brushes on each call. ColorTabFilesEvent indexes it by
        /// document position, so reordering the entries changes which document gets which color.
        /// </summary>
        internal static List<SolidColorBrush> ListPrimaryColors()
        {
            return new List<SolidColorBrush>
            {
                new SolidColorBrush(Color.FromArgb(255, 250, 210, 100)),    // Soft Yellow
                new SolidColorBrush(Color.FromArgb(255, 80, 150, 220)),     // Bright Blue
                new SolidColorBrush(Color.FromArgb(255, 230, 110, 90)),     // Soft Red
                new SolidColorBrush(Color.FromArgb(255, 60, 200, 170)),     // Cool Turquoise Green
                new SolidColorBrush(Color.FromArgb(255, 230, 150, 180)),    // Medium Pink
                new SolidColorBrush(Color.FromArgb(255, 200, 220, 90)),     // Bright Yellow Green
                new SolidColorBrush(Color.FromArgb(255, 180, 110, 210)),    // Medium Purple
                new SolidColorBrush(Color.FromArgb(255, 110, 210, 110)),    // Medium Green
                new SolidColorBrush(Color.FromArgb(255, 240, 80, 120)),     // Medium Pink Red
                new SolidColorBrush(Color.FromArgb(255, 100, 190, 80)),     // Medium Yellow Green
                new SolidColorBrush(Color.FromArgb(255, 180, 80, 80)),      // Medium Wine Red
                new SolidColorBrush(Color.FromArgb(255, 160, 100, 180)),    // Medium Purple Pink
                new SolidColorBrush(Color.FromArgb(255, 210, 90, 40)),
                new SolidColorBrush(Color.FromArgb(255, 255, 190, 80)),     // Medium Yellow
                new SolidColorBrush(Color.FromArgb(255, 90, 180, 160)),     // Medium Blue Green
                new SolidColorBrush(Color.FromArgb(255, 120, 140, 190)),    // Medium Blue Purple
                new SolidColorBrush(Color.FromArgb(255, 200, 90, 60)),      // Medium Red Brown
                new SolidColorBrush(Color.FromArgb(255, 250, 160, 80)),     // Medium Orange
                new SolidColorBrush(Color.FromArgb(255, 50, 130, 190)),     // Medium Skyblue
                new SolidColorBrush(Color.FromArgb(255, 190, 110, 150)),    // Medium Purple Red
                new SolidColorBrush(Color.FromArgb(255, 220, 190, 100)),    // Medium Khaki
                new SolidColorBrush(Color.FromArgb(255, 100, 90, 200))      // Medium Purple Blue
            };
        }


        // Function to blend a color towards white
        internal static SolidColorBrush DecreaseBrightness(SolidColorBrush originalBrush, double percentage)
        {
            // Ensure percentage is between 0 and 1
            percentage = percentage < 0 ? 0 : percentage > 1 ? 1 : percentage;


            // Get the original color from the brush
            Color originalColor = originalBrush.Color;

            // Calculate the new color components
            byte newR = (byte)(originalColor.R + ((255 - originalColor.R) * percentage));
            // Each channel moves the given fraction of its distance to 255, and the byte cast
            // truncates; alpha is kept. For Soft Yellow (250, 210, 100) at 0.05 this gives (250,
            // 212, 107), and at 0.3 it gives (251, 223, 146).
            byte newG = (byte)(originalColor.G + ((255 - originalColor.G) * percentage));
            byte newB = (byte)(originalColor.B + ((255 - originalColor.B) * percentage));

            // Create a new color with adjusted values
            Color newColor = Color.FromArgb(originalColor.A, newR, newG, newB);

            // Return a new brush with the modified color
            return new SolidColorBrush(newColor);
        }

        internal static void ColorTabFilesEvent(UIApplication uiApp, Document doc)
        {
            try
            {
                var documentDictionary = new Dictionary<Document, List<View>>();
                // The null-conditional chain and the size check leave the dictionary empty when no
                // documents are open, which skips all coloring below.
                if (uiApp?.Application?.Documents?.Size > 0)
                {
                    foreach (Document docItem in uiApp.Application.Documents)
                    {
                        // Linked documents get no entry, so their views never receive a color and
                        // do not use up a palette slot.
                        if (!docItem.IsLinked)
                        {
                            var uIDocument = new UIDocument(docItem);
                            var currentOpenViews = uIDocument.GetOpenUIViews();
                            var listViews = new List<View>();
                            foreach (var item in currentOpenViews)
                            {
                                var viewID = item.ViewId;
                                // Open UI views are resolved to View elements so that their names
                                // and sheet parameters can be compared with tab tooltips; ids that
                                // do not resolve to a View are dropped.
                                var view = docItem.GetElement(viewID) as View;
                                if (view != null)
                                {
                                    listViews.Add(view);
                                }
                            }
                            documentDictionary[docItem] = listViews;
                        }
                    }
                }

                var listTabItem = TabUtils.GetTabList(UiUtils.GetDockingManager(uiApp));
                if (listTabItem.Count > 0 && documentDictionary.Count > 0)
                {
                    for (int i = 0; i < documentDictionary.Count; i++)
                    {
                        // The loop index i is the document's position while enumerating the
                        // dictionary, and it later selects the palette entry. The first enumerated
                        // document gets Soft Yellow and the second gets Bright Blue.
                        var kvView = documentDictionary.ElementAt(i);
                        var doc_ = kvView.Key;
                        var listTabItem_ = new List<TabItem>();
                        foreach (var view in kvView.Value)
                        {
                            foreach (var tabItem in listTabItem)
                            {
                                if (tabItem != null)
                                {
                                    var viewName = view.Name;
                                    // For sheets, the fallback match text is the sheet number,
                                    // replaced by the SHEET_NAME parameter when that is non-empty;
                                    // for other views it stays empty.
                                    var viewTitle = @"";
                                    var sheetView = view as ViewSheet;
                                    if (sheetView != null)
                                    {
                                        viewTitle = sheetView.SheetNumber;
                                    }
                                    if (!string.IsNullOrEmpty(view.get_Parameter(BuiltInParameter.SHEET_NAME)?.AsString()))
                                    {
                                        viewTitle = view.get_Parameter(BuiltInParameter.SHEET_NAME).AsString();
                                    }
                                    // A tab belongs to this document when its tooltip contains the
                                    // document title and also either the view name or the sheet
                                    // text.
                                    if (tabItem.ToolTip.ToString().Contains(view.Document.Title)
                                        && (tabItem.ToolTip.ToString().Contains(viewName) || tabItem.ToolTip.ToString().Contains(viewTitle)))
                                    {
                                        listTabItem_.Add(tabItem);
                                    }
                                }
                            }
                        }

                        if (listTabItem_.Count > 0)
                        {
                            // At most one selected tab is taken per document, and it drives the
                            // shading below.
                            var tabItemActive = listTabItem_.FirstOrDefault(tabItem => tabItem.IsSelected);
                            foreach (var itemTab in listTabItem_)
                            {
                                var index = i;
                                var brush = ListPrimaryColors()[index];
                                var colorTab = brush.Color;
                                // When a tab of this document is selected, it keeps the full color
                                // and the others, compared by ToolTip reference, are lightened by
                                // 5%. When none is selected, every tab is lightened by 30%.
                                if (tabItemActive != null && tabItemActive.ToolTip != itemTab.ToolTip)
                                {
                                    brush = DecreaseBrightness(brush, 0.05);
                                }
                                else if (tabItemActive == null)
                                {
                                    brush = DecreaseBrightness(brush, 0.3);
                                }

                                // Text color uses the Rec. 709 luma of the undimmed palette color.
                                // Soft Yellow gives about 210.6 and Bright Blue about 140.2, both
                                // at least 128, so their text is black; Medium Purple Blue gives
                                // about 100.1, so its text is WhiteSmoke.
                                var caculateA = 0.2126 * colorTab.R + 0.7152 * colorTab.G + 0.0722 * colorTab.B;
                                SolidColorBrush fontBrush;
                                if (caculateA >= 128)
                                {
                                    fontBrush = new SolidColorBrush(Colors.Black);
                                }
                                else
                                {
                                    fontBrush = new SolidColorBrush(Colors.WhiteSmoke);
                                }

                                // Starts with the dark-theme color; the Light theme swaps it, and
                                // any exception while reading the theme keeps the dark one.
                                var selectedTabBackground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#182433")); // Fade Blue

                                try
                                {
                                    if (UIThemeManager.CurrentTheme.ToString() == "Light")
                                    {
                                        selectedTabBackground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EFEFEF")); // Starlight

                                    }
                                }
                                catch
                                {

                                }

                                if (IsTabActive)
                                {
                                    // Family document tabs get only a 26-unit left border, with
                                    // the theme background as text color. Other documents' tabs
                                    // get a 20-unit border on all sides, with the luma-based text
                                    // color.
                                    if (doc_.IsFamilyDocument)
                                    {
                                        itemTab.BorderThickness = new System.Windows.Thickness(26, 0, 0, 0);
                                        itemTab.BorderBrush = brush;
                                        itemTab.Foreground = selectedTabBackground;

                                    }
                                    else
                                    {
                                        itemTab.BorderThickness = new System.Windows.Thickness(20);
                                        itemTab.BorderBrush = brush;
                                        itemTab.Foreground = fontBrush;

                                    }
                                }
                                else
                                {
                                    // With IsTabActive false, borders go to zero thickness and
                                    // text to the theme color, which undoes an earlier colored
                                    // pass. BorderBrush is left as it was but cannot be seen at
                                    // zero thickness.
                                    itemTab.BorderThickness = new System.Windows.Thickness(0);
                                    itemTab.Foreground = selectedTabBackground;

                                }
                            }
                        }
                    }
                }
            }
            catch
            { 
            }
        }
    }
}
