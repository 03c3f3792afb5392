/*
 * Code-behind for the text-case window. The constructor applies the theme colour, binds the window
 * to TextCaseViewModel and fills the title, group header and four radio labels with AToolLanguage
 * strings looked up from decoded keys. The click handlers hand the work to the view model: one
 * applies the change, one copies the text, and each radio click saves the choice.
 */
using System.Text;
using System.Windows;
using MaterialDesignThemes.Wpf;
using Binding = System.Windows.Data.Binding;

namespace Ads;

public partial class TextCaseWindow : Window
{
    /// <summary>
    /// Created only to supply the window icon.
    /// </summary>
    private readonly AConstraint _aConstraint = new AConstraint(null);
    private TextCaseViewModel _viewModel;

    public TextCaseWindow(TextCaseViewModel viewModel)
    {
        InitializeComponent();
        // Theme brushes are applied right after InitializeComponent, so the named controls already
        // exist.
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        _viewModel = viewModel;
        DataContext = viewModel;
        Icon = _aConstraint.IconWindow;
        // The title is two separately localised strings joined together.
        Title = AToolLanguage
            .GetString(Encoding.UTF8.GetString(Convert.FromBase64String("VG9vbCBUZXh0Q2FzZQ==")))
              + AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("IC0gVG9vbCBU4bqhbyBLaeG7g3UgQ+G7pQ==")));
        GroupBoxTextCase.Header = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("S2nhu4N1IFRleHQ=")));
        RadioButtonUpper.Content = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("dG9VcHBlcg==")));
        RadioButtonLower.Content = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("dG9Mb3dlcg==")));
        RadioButtonTitle.Content = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("dG9UaXRsZQ==")));
        RadioButtonSentence.Content = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("dG9TZW50ZW5zZQ==")));
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        // The window closes before ChangeTextCase runs. Any exception from that call is not
        // handled here.
        Close();
        _viewModel.ChangeTextCase();
    }

    private void ButtonCopy_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // Any failure, whether from the clipboard or from the snackbar, is swallowed, so the
            // user sees no message at all.
            Clipboard.SetDataObject(_viewModel.Text);
            Snackbar.MessageQueue.Enqueue(
                AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("U2FvIGNow6lwIHRow6w=")))
            );
        }
        catch
        {
        }
    }

    private void RadioButton_OnClick(object sender, RoutedEventArgs e)
    {
        // The choice is saved on every radio click, not only when the change is applied.
        _viewModel.SaveRadioButtonSelection();
    }
}
