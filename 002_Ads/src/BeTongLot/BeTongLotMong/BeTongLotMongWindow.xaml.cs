/*
 * Dialog that binds to the view model and reports the user's choice through DialogResult: OK sets
 * true, Cancel sets false, and both close the window. The title is looked up from AToolLanguage by
 * key.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using System.Windows.Controls;

namespace Ads
{
    public partial class BeTongLotMongWindow : Window
    {

        private BeTongLotMongViewModel _viewModel;

        private readonly AConstraint _aConstraint = new AConstraint(null);

        public BeTongLotMongWindow(BeTongLotMongViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = _viewModel;
            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString("VecQRZ6gsI9");
        }

        /// <summary>
        /// ShowDialog returns this true value to the caller.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog returns false, the same result as closing the dialog without choosing.
            DialogResult = false;
            Close();
        }

    }
}
