/*
 * Describes one Revit executable offered as a way to open a file. It gets a background value and
 * an enabled flag by comparing the number in the executable's name with the file's version.
 */
using System;

namespace TELRANOR
{
    public class DataEntity
    {
        public string Name { get; set; }
        public string FilePath { get; set; }
        public string PathExe { get; set; }
        public string BackGround { get; set; }
        public bool IsEnable { get; set; }

        public DataEntity()
        {
            
        }

        public DataEntity(RevitExeExtension revit, string version, string path, bool isOpenCheck = false)
        {
            Name = revit.Name;
            PathExe = revit.PathExe;
            FilePath = path;
            var currentVersion = Convert.ToInt32(version);
            // Name must be "Revit " followed by digits, e.g. "Revit 2022" gives 2022; any other
            // form makes Convert.ToInt32 throw.
            var indexVersion = Convert.ToInt32(Name.Replace("Revit ", ""));

            // When the file is already open, every executable is disabled whatever its version,
            // and the comparisons below are skipped.
            if (isOpenCheck)
            {
                BackGround = "#EBEBEB";
                IsEnable = false;
                return;
            }
            
            // Example with file version 2021: Revit 2020 is disabled, Revit 2021 is enabled with
            // the highlight background, and Revit 2022 is enabled with the plain background.
            if (indexVersion.CompareTo(currentVersion) < 0)
            {
                BackGround = "#EBEBEB";
                IsEnable = false;
            }

            if (indexVersion.CompareTo(currentVersion) == 0)
            {
                BackGround = "#ffc900";
                IsEnable = true;
            }
            if (indexVersion.CompareTo(currentVersion) > 0)
            {
                BackGround = "#EBEBEB";
                IsEnable = true;
            }
        }
    }
}
