/*
 * Settings record holding one path, with a parameterless constructor alongside the one that sets
 * it.
 */
using Autodesk.Revit.DB;

namespace Ads
{
    public class SettingRvtInfo
    {
        public string PathAutodesk { get; set; }

        public SettingRvtInfo(string path)
        {
            PathAutodesk = path;
        }
        public SettingRvtInfo()
        {
        }
    }
}
