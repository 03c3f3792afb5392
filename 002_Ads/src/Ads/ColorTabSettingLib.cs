/*
 * Stores whether ribbon tab colouring is on in ColorTab.setting and shows that state on the
 * ribbon. GetAppSetting loads the file into ColorTabFilesUtils.IsTabActive and rewrites a false
 * default when the file is missing or unreadable. ToggleColorTabSetting flips and saves that flag,
 * and ChangeColorTabOnClick and ChangeIconOnLoaded swap the ADS button images to match it.
 * SetRibbonBackgroundColorForTabNeed paints one ribbon tab header and then disables itself through
 * isDefaultTab. All state is held in static fields shared by these methods.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Windows;
using Xceed.Wpf.AvalonDock.Controls;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Private.Windows;
using Grid = System.Windows.Controls.Grid;
using Color = System.Windows.Media.Color;

namespace Ads
{
    internal static class ColorTabSettingLib
    {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above settingFolder,
        /// which reads its SettingFolder. Its ImageFolder is where button images are read, and a
        /// loaded theme may overwrite it.
        /// </summary>
        internal static AConstraint imageFolderClass = new AConstraint();
        internal static string settingFolder = Path.Combine(imageFolderClass.SettingFolder, "ColorTab");
        internal static string settingFilePath = Path.Combine(settingFolder, "ColorTab.setting");
        internal static bool isColorTab = false;

        /// <summary>
        /// Overwrites ColorTab.setting with a ColorTabSetting that holds only the given status.
        /// Calling it without an argument stores false.
        /// </summary>
        internal static void SaveAppSettingReturnComplete(bool colorTabStatus = false)
        {
            DirUtils.WriteLogToFile(settingFolder);

            var mySetting = new SettingRepository<ColorTabSetting>();
            var setting = new ColorTabSetting(colorTabStatus: colorTabStatus);

            mySetting.SaveSetting(setting, settingFilePath);
        }

        /// <summary>
        /// A missing file, or any exception while reading it, resets the file to false and sets
        /// IsTabActive to false. A readable file copies its stored status into the flag.
        /// </summary>
        internal static void GetAppSetting()
        {
            try
            {
                var mySetting = new SettingRepository<ColorTabSetting>();
                if (File.Exists(settingFilePath))
                {
                    var setting = mySetting.GetSetting(settingFilePath);
                    ColorTabFilesUtils.IsTabActive = setting.ColorTabStatus;
                }
                else
                {
                    SaveAppSettingReturnComplete();
                    ColorTabFilesUtils.IsTabActive = false;
                }
            }
            catch
            {
                SaveAppSettingReturnComplete();
                ColorTabFilesUtils.IsTabActive = false;
            }
        }

        /// <summary>
        /// Joins the folder and file name and builds an absolute URI from the result. Uri throws
        /// UriFormatException if the combined path is not absolute.
        /// </summary>
        public static BitmapImage CreateBitmapImage(string imageFolder, string image)
        {
            var path = Path.Combine(imageFolder, image);
            var uri = new Uri(path, UriKind.Absolute);
            return new BitmapImage(uri);
        }

        /// <summary>The ribbon's ADS button; null when its tab is missing (the commands stand under External Tools) or it holds no such button.</summary>
        private static PushButton GetAdsButton(UIApplication uiapp)
        {
            PushButton myButton = null;

            // The default tab name is kept encoded and decoded at run time. A loaded theme
            // replaces it with the company name from the server.
            var tabName = Encoding.UTF8.GetString(Convert.FromBase64String("QURTIDIwMjU="));

            if (LoadTheme.IsLoadTheme)
                tabName = LoadTheme.InfoFromServer.CompanyName;

            try
            {
                foreach (var ribbonPanel in uiapp.GetRibbonPanels(tabName))
                {
                    // Only panels whose name equals the localised "ADS" text are searched, while
                    // button names are compared with the literal "ADS". The break leaves only the
                    // item loop, so later matching panels are still scanned and the last match
                    // wins.
                    var isTargetPanel = ribbonPanel.Name == AToolLanguage.GetString("ADS");
                    if (isTargetPanel)
                        foreach (var item in ribbonPanel.GetItems())
                        {
                            var button = item as PushButton;
                            var isTargetButton = button != null && button.Name == "ADS";
                            if (isTargetButton)
                            {
                                myButton = button;
                                break;
                            }
                        }
                }
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // no such tab
            }

            return myButton;
        }

        internal static void ChangeIconOnLoaded(UIApplication uiapp)
        {
            var language = new AToolLanguage(new AConstraint());
            PushButton myButton = GetAdsButton(uiapp);

            // This redirects the shared ImageFolder before the null-button check, so the new
            // folder also applies to later ChangeColorTabOnClick calls even when no button is
            // found.
            if (LoadTheme.IsLoadTheme)
                imageFolderClass.ImageFolder = Path.Combine(LoadTheme.CurrentUIFrameworkPath,
                    Encoding.UTF8.GetString(Convert.FromBase64String("QURTMjAyNQ==")));

            // Active state uses the "ON" images, and inactive state uses "ADS_OFF.jpg" and the
            // plain "ADS_Image.PNG".
            if (ColorTabFilesUtils.IsTabActive)
            {
                if (myButton == null) return;
                myButton.LargeImage = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_ON.jpg");
                myButton.Image = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_Image_ON.PNG");
            }
            else
            {
                if (myButton == null) return;
                myButton.LargeImage = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_OFF.jpg");
                myButton.Image = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_Image.PNG");
            }
        }

        /// <summary>
        /// Becomes true once any tab headers are found. After that
        /// SetRibbonBackgroundColorForTabNeed returns at once, and no method here resets it.
        /// </summary>
        internal static bool isDefaultTab = false;

        /// <summary>
        /// The colour string is parsed with the WPF ColorConverter, for example "#FF0000". The
        /// method takes the first RibbonTabList in the ribbon's visual tree and finds the header
        /// whose first TextBlock text equals ribbonTabName. On that header it sets the background,
        /// a medium font weight and a top border 3 units thick in the same colour.
        /// </summary>
        internal static void SetRibbonBackgroundColorForTabNeed(string ribbonTabName, string colorHex)
        {
            try
            {
                if (isDefaultTab)
                {
                    return;
                }

                var color = (Color)ColorConverter.ConvertFromString(colorHex);

                var ribbonControl = ComponentManager.Ribbon;
                var ribbonTabList = ribbonControl.FindVisualChildren<RibbonTabList>().FirstOrDefault();

                var tabNeed = TabUtils.GetTabNeed(ribbonTabList);

                if (tabNeed.Any())
                {
                    foreach (var g in tabNeed)
                    {
                        var textBlock = g.FindVisualChildren<TextBlock>().FirstOrDefault();
                        // A header with no TextBlock or no Border throws here or below. That
                        // exception lands in the catch, as a bad colour string does, and
                        // isDefaultTab stays false.
                        if (textBlock.Text.Equals(ribbonTabName))
                        {
                            g.Background = new SolidColorBrush(color);
                            textBlock.FontWeight = FontWeights.Medium;
                            var border = g.FindVisualChildren<Border>().FirstOrDefault();
                            border.BorderThickness = new Thickness(0, 3, 0, 0);
                            border.BorderBrush = new SolidColorBrush(color);
                            break;
                        }
                    }

                    // This is set even when no header matched, so a later call with another tab
                    // name does nothing.
                    isDefaultTab = true;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>Switches the tab colouring from what ColorTab.setting holds and saves it.</summary>
        internal static void ToggleColorTabSetting()
        {
            // Re-reading first makes the flip start from the saved value rather than a stale flag.
            // For example, a saved true writes false to the file and then sets the flag to false.
            GetAppSetting();
            SaveAppSettingReturnComplete(!ColorTabFilesUtils.IsTabActive);
            ColorTabFilesUtils.IsTabActive = !ColorTabFilesUtils.IsTabActive;
        }

        /// <summary>
        /// The button is looked up before the toggle. The method then saves the new state, calls
        /// ColorTabFilesUtils.ColorTabFilesEvent with the active document and sets the button
        /// images to match. Any exception is shown in a message box.
        /// </summary>
        internal static void ChangeColorTabOnClick(UIApplication uiApp)
        {
            try
            {
                var language = new AToolLanguage(new AConstraint());
                // With no open document, ActiveUIDocument is null, so this line throws before
                // anything is toggled and the error is shown in the message box.
                var doc = uiApp.ActiveUIDocument.Document;
                var myButton = GetAdsButton(uiApp);

                ToggleColorTabSetting();
                ColorTabFilesUtils.ColorTabFilesEvent(uiApp, doc);

                if (myButton != null)
                {
                    if (!ColorTabFilesUtils.IsTabActive)
                    {
                        myButton.LargeImage = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_OFF.jpg");
                        myButton.Image = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_Image.PNG");
                    }
                    else
                    {
                        myButton.LargeImage = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_ON.jpg");
                        myButton.Image = CreateBitmapImage(imageFolderClass.ImageFolder, "ADS_Image_ON.PNG");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
