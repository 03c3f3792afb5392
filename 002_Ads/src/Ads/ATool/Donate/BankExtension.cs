/*
 * Holds a bank's display name and logo URL; setting either property raises no change notification
 * of its own.
 */
namespace Ads
{
    public class BankExtension : ViewModelBase
    {
        public BankExtension()
        {
        }

        public BankExtension(string name, string logoUrl)
        {
            Name = name;
            LogoUrl = logoUrl;
        }

        public string Name { get; set; }
        public string LogoUrl { get; set; }
    }
}
