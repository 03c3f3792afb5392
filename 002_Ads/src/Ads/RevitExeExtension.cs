/*
 * Holds an executable path and display name, read by DataEntity.
 */
namespace Ads
{
    public class RevitExeExtension
    {
        public string PathExe { get; set; }
        public string Name { get; set; }
    }
}
