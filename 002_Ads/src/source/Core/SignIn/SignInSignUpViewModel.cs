using System;

namespace Ads
{
    /// <summary>Signs in or up at the account server (HttpUrls); a signed-in user is saved to AConstraint.PathSettingLogin.</summary>
    public class SignInSignUpViewModel : ViewModelBase
    {
        private readonly string _revitVersion;
        private string _message;

        public SignInSignUpViewModel(string revitVersionNumber)
        {
            _revitVersion = revitVersionNumber;
        }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Password { get; set; }

        /// <summary>The text of the last answer.</summary>
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged();
            }
        }

        public SignInEnum SignIn()
        {
            var answer = HttpUtils.HttpPost(HttpUrls.SignIn, Form("email", Email, "password", Password, "version", _revitVersion), 10).Split('\n');
            var result = Result(answer[0]);
            if (result == SignInEnum.Success)
            {
                new SettingRepository<SignInSetting>().SaveSetting(new SignInSetting { Name = answer[1], Email = Email, Phone = answer[2] },
                    AConstraint.PathSettingLogin);
            }
            return result;
        }

        /// <summary>Creates the account, then signs in with it.</summary>
        public SignInEnum SignUp()
        {
            var result = Result(HttpUtils.HttpPost(HttpUrls.SignUp, Form("name", Name, "email", Email, "phone", Phone, "password", Password), 10));
            return result == SignInEnum.Success ? SignIn() : result;
        }

        private SignInEnum Result(string answer)
        {
            var result = Enum.TryParse(answer, out SignInEnum known) ? known : SignInEnum.UnConnectedDb;
            Message = AToolLanguage.GetString(result.ToString());
            return result;
        }

        private static string Form(params string[] namesAndValues)
        {
            var pairs = new List<string>();
            for (var i = 0; i < namesAndValues.Length; i += 2) pairs.Add(namesAndValues[i] + "=" + Uri.EscapeDataString(namesAndValues[i + 1] ?? ""));
            return string.Join("&", pairs);
        }
    }
}
