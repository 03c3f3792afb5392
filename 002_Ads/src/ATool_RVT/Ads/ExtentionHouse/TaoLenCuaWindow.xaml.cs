/*
 * Code-behind for the window that binds to TaoLenCuaViewModel, applies the theme, icon and
 * localized title, and starts the run from a button. A click first picks the elements through the
 * view model and then raises its external event. Closing the window makes sure a settings
 * subfolder exists. The file also declares a class that pairs an element with a distance and an
 * element comparer that matches by Id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>
    /// Interaction logic for TaoLenCuaWindow.xaml
    /// </summary>
    public partial class TaoLenCuaWindow
    {
        /// <summary>
        /// Khởi tạo
        /// </summary>
        private readonly AConstraint _aConstraint = new AConstraint(null);

        TaoLenCuaViewModel _viewModel;

        public TaoLenCuaWindow(TaoLenCuaViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("VMOpIGLMw6Ap")));
        }

        private void TaoLenCuaWindow_OnClosed(object sender, EventArgs e)
        {
            try
            {
                // Two fixed subfolder names are combined under the settings folder and the path is
                // created; any failure is ignored.
                var settingFolder = Path.Combine(new AConstraint(null).SettingFolder,
                    Encoding.UTF8.GetString(Convert.FromBase64String("QW5fVmllbg==")),
                    Encoding.UTF8.GetString(Convert.FromBase64String("QW5fQ292ZXJDb2x1bW4=")));
                DirUtils.CreateDirectory(settingFolder);
            }
            catch (Exception)
            {
            }
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Picking has to happen before Raise so that the handler finds the queue and progress
            // bar already set.
            _viewModel.PickObjects(ProgressBar1);
            _viewModel.ExEvent.Raise();
        }
    }

    public class DepthOverrideModel
    {
        public Element RvtElement { get; set; }
        public double Distance { get; set; }

        public DepthOverrideModel(Element elem, double distance)
        {
            RvtElement = elem;
            Distance = distance;
        }
    }

    public class EqualityComparerCategoryViewDepth : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            // Two elements count as equal when their ElementIds are equal.
            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(Element obj)
        {
            // Every element gets the same hash, so hash-based collections compare each pair
            // through Equals.
            return 0;
        }
    }
}
