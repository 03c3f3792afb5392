using System.IO;

namespace Ads
{
    public static class Constants
    {
        /// <summary>The command list (XML) among the add-in's resources.</summary>
        public static string PathCommand => Path.Combine(new AConstraint().ResourcesFolder, "Command.xml");
    }
}
