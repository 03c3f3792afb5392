/*
 * File helpers: one tests whether a file can be opened exclusively, and one renames a file within
 * its own folder. Both report failure as a boolean instead of throwing.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    public static class RvtInfoLib
    {
        internal static bool IsFileLocked(string filePath)
        {
            try
            {
                FileInfo file = new FileInfo(filePath);
                // Opening with FileShare.None fails while another process holds the file, but any
                // other error, such as a missing file, is also reported as locked.
                FileStream stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
                stream.Close();
            }
            catch (Exception)
            {
                return true;
            }

            return false;
        }

        internal static bool RenameFile(this string filePath, string newName)
        {
            try
            {
                // Resets the attributes to Normal first, which clears read-only so the move can
                // succeed.
                File.SetAttributes(filePath, FileAttributes.Normal);
                FileInfo f = new FileInfo(filePath);
                // The new name is joined to the same directory with a fixed separator; any
                // exception, including an existing target, returns false.
                f.MoveTo(f.Directory?.FullName + EncodeHelper.Base64DecryptFromString("XA==") + newName);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
