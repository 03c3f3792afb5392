/*
 * WPF options-bar panel that uses the command's view model as its DataContext, applies the current
 * colour theme and passes offset edits back to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;

namespace Ads
{
    public partial class OptionsAutoDimTextView : StackPanel
    {
        public OptionsAutoDimTextViewModel _viewModel;

        public OptionsAutoDimTextView(OptionsAutoDimTextViewModel viewModel)
        {
            DataContext = viewModel;
            _viewModel = viewModel;
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }

        private void TextBoxBase_OnTextChanged( object sender, TextChangedEventArgs e )
        {
            // Raw text is copied on every change; the command converts it to feet later, when it
            // reads OffsetValue.
            if (sender is TextBox textBox) _viewModel.OffsetValue = textBox.Text;
        }
    }
}
