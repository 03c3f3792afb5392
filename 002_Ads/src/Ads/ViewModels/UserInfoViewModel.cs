
/*
 * Reads the current user's email and name from AConstraint once, at construction. As a plain
 * class, it raises no change notifications afterwards.
 */
namespace Ads
{
    public class UserInfoExtension
    {
        public string Email { get; set; }

        public string Name { get; set; }

        public UserInfoExtension()
        {
            Email = AConstraint.GetInfo(InfoEnum.Email);
            Name = AConstraint.GetInfo(InfoEnum.UserName);
        }
    }
}
