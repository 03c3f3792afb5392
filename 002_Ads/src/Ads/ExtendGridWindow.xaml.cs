/*
 * Code-behind for the grid-extension dialog: it binds to the view model it is given, applies the
 * shared theme and icon, and closes with a result that the command reads. OK and Enter both call
 * ApplyMethod and close with DialogResult true only when it returns true; Cancel closes with
 * false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Ads
{
    public partial class ExtendGridWindow : Window
    {
        private readonly AConstraint _aConstraint = new AConstraint();
        private ExtendGridViewModel _viewModel;

        public ExtendGridWindow(ExtendGridViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            this.DataContext = viewModel;
            this.Icon = _aConstraint.IconWindow;
        }

        private void ModelGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter reuses the OK handler, so offsets that fail to parse keep the window open
                // on both paths.
                btnOk_Click(sender, e);
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            var result = _viewModel.ApplyMethod();
            if (result)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
