namespace Ads
{
    /// <summary>The signed-in user, kept in AConstraint.PathSettingLogin (JSON).</summary>
    public class SignInSetting
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
