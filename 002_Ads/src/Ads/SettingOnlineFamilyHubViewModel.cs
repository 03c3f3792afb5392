using System.Collections.ObjectModel;

namespace Ads
{
    /// <summary>The hub's admin settings (SettingOnlineFamilyHubWindow): admin e-mails and hub tags, which the window
    /// edits and saves with MySqlConnectionLib.UpdateOnlineFamilyHubAdminTags.</summary>
    public class SettingOnlineFamilyHubViewModel : ViewModelBase
    {
        public OnlineFamilyHubViewModel ViewModel { get; }
        public ObservableCollection<EmailAdminExtension> AllAdminEmail { get; }
        public ObservableCollection<TagsSettingExtension> AllTags { get; }

        public SettingOnlineFamilyHubViewModel(OnlineFamilyHubViewModel viewModel, List<string> adminEmails, List<string> tags)
        {
            ViewModel = viewModel;
            AllAdminEmail = new ObservableCollection<EmailAdminExtension>(adminEmails.Select(e => new EmailAdminExtension(e)));
            AllTags = new ObservableCollection<TagsSettingExtension>(tags.Select(t => new TagsSettingExtension(t)));
        }
    }
}
