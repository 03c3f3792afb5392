using System.Windows;

namespace Ads
{
    public partial class SignInSignUpWindow : Window
    {
        private readonly SignInSignUpViewModel _viewModel;

        public SignInSignUpWindow(SignInSignUpViewModel viewModel)
        {
            InitializeComponent();
            Icon = new AConstraint(null).IconWindow;
            DataContext = _viewModel = viewModel;
        }

        private void SignIn_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.Password = Password.Password;
            if (_viewModel.SignIn() == SignInEnum.Success) Close();
        }

        private void SignUp_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.Password = Password.Password;
            if (_viewModel.SignUp() == SignInEnum.Success) Close();
        }
    }
}
