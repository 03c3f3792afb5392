/*
 * Code-behind for a donation window: it applies the current color theme, binds to the supplied
 * view model, and fills the title and field headers with localized text. Pressing Enter and
 * clicking the send button both call the view model's SendInfo with the snackbar, so both lead to
 * the same submission path. A text-input filter accepts only keystrokes that keep the text a valid
 * int. Two click handlers copy fixed strings to the clipboard and confirm with a snackbar message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;

namespace Ads
{
    /// <summary>
    /// Interaction logic for AToolDonateWindow.xaml
    /// </summary>
    public partial class AToolDonateWindow : Window
    {
        private readonly AConstraint _aConstraint = new AConstraint(null);

        /// <summary>
        /// AToolDonateWindow
        /// </summary>
        public AToolDonateWindow(AToolDonateViewModel viewModel)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the window's elements exist when their brushes
            // are replaced.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            // Must be set here, because both send handlers use _viewModel without a null check.
            this._viewModel = viewModel;
            DataContext = viewModel;


            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString(
                "IjByH0eLdWZU0hxRYXLlmtgNgVgFYn8AlP3Re/ikDkGYjJ9sJspSNFT4SjWxwefP");

            //update dữ liệu
            ABank.Header = AToolLanguage.GetString(
                "9csI5epEup9wcEf7YORIUZGSTH4RItif");
            ABankCode.Header = AToolLanguage.GetString(
                "9krcr++tHuBXRvKaOyySD66/u6M2/HtL");
            AUser.Header = AToolLanguage.GetString(
                "fHv9zzIRbOLMdOqyQzvaB3nKVc94oX6/");
            ANumberAccount.Header = AToolLanguage.GetString(
                "oxn1umb2Qq8YVJLJE19lVSMuEfaTKH7N");
            AMoney.Header = AToolLanguage.GetString(
                "rJLm55l8NljD/cIDZlQL1tb75xdYGDta");
        }


        void UIElement_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                _viewModel.SendInfo(Snack);
            }
        }

        void ButtonSend_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.SendInfo(Snack);
        }
        
        void Kd(object sender, TextCompositionEventArgs e)
        {
            // If an exception is swallowed here, Handled stays false and the keystroke goes
            // through.
            try
            {
                TextBox textBox = (TextBox)sender;
                // The candidate text inserts the typed characters at the caret: "12" with the
                // caret at 1 plus "a" gives "1a2", which fails int.TryParse and is rejected.
                // Values above int range are rejected as well.
                if (textBox != null)
                    e.Handled = !int.TryParse(textBox.Text.Insert(textBox.SelectionStart, e.Text), out _);
            }
            catch (Exception)
            {
            }
        }

        void CopyStk1_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If clipboard access throws, the catch skips the snackbar message below.
                Clipboard.SetDataObject("TRAN VAN MINH");
                // The null-conditional call skips the message when the snackbar has no queue.
                Snack.MessageQueue?.Enqueue(AToolLanguage.GetString(
                    "AeLN11FO7srhHLd2Hqp3MDeZzKEz2ayQ"));
            }
            catch (Exception)
            {
            }
        }

        void CopyStk2_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Clipboard.SetDataObject("111122223333");
                Snack.MessageQueue?.Enqueue(AToolLanguage.GetString(
                    "AeLN11FO7srhHLd2Hqp3MDeZzKEz2ayQ"));
            }
            catch (Exception)
            {
            }
        }

        AToolDonateViewModel _viewModel;
    }
}
