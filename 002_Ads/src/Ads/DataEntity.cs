/*
 * Describes one Revit installation as a row shown against a file's version. The constructor parses
 * the installation's number out of its name and compares it with the file's version. That
 * comparison chooses a background colour string and whether the row is enabled, unless the open
 * check forces it disabled.
 */
using System;
using Autodesk.Revit.DB.Structure;

namespace Ads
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
            // Convert.ToInt32 throws a FormatException when the version text is not an integer.
            var currentVersion = Convert.ToInt32(version);
            // Removes a fixed text from Name and parses the remainder as the installation's
            // number.
            var currentRevit = Convert.ToInt32(Name.Replace(EncodeHelper.Base64DecryptFromString("UmV2aXQg"), EncodeHelper.Base64DecryptFromString("")));
            // The open check takes precedence and disables the row whatever the versions are.
            if (isOpenCheck)
            {
                BackGround = EncodeHelper.Base64DecryptFromString("IzdCN0I3Qg==");
                IsEnable = false;
            }
            else
            {
                // A negative result, e.g. 2022 against 2023, means an older installation, and that
                // row is disabled; equal or newer installations are enabled, each with its own
                // background.
                int currentId = currentRevit.CompareTo(currentVersion);
                if (currentId < 0)
                {
                    BackGround = EncodeHelper.Base64DecryptFromString("I0YwOTUwOQ==");
                    IsEnable = false;
                }
                if (currentId == 0)
                {
                    BackGround = EncodeHelper.Base64DecryptFromString("IzBFN0QwMw==");
                    IsEnable = true;
                }
                if (currentId > 0)
                {
                    BackGround = EncodeHelper.Base64DecryptFromString("Izk2Q0JGRg==");
                    IsEnable = true;
                }
            }
        }
    }
}
