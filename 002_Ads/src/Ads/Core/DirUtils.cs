using System;
using System.IO;

namespace Ads
{
    /// <summary>Folder helpers.</summary>
    public static class DirUtils
    {
        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public static void Create(string path) => CreateDirectory(path);

        public static void CreateIfNotExists(string path) => CreateDirectory(path);

        public static void CreateFolderIfNotExist(string path) => CreateDirectory(path);

        public static void EnsureDirectoryExists(string path) => CreateDirectory(path);

        /// <summary>Makes the folder a setting or log is written to.</summary>
        public static void WriteLogToFile(string folder) => CreateDirectory(folder);

        /// <summary>Makes the folder if it can; never throws.</summary>
        public static void TryCreateFolderArchiveFromDirectory(string path)
        {
            try
            {
                CreateDirectory(path);
            }
            catch (Exception)
            {
                // ignored: the folder is only a cache
            }
        }

        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }

        /// <summary>Copies the files of a folder (and of its sub-folders when recursive), overwriting.</summary>
        public static void CopyDirectory(string sourceDir, string destinationDir, bool recursive)
        {
            Directory.CreateDirectory(destinationDir);
            foreach (var file in Directory.GetFiles(sourceDir))
            {
                File.Copy(file, Path.Combine(destinationDir, Path.GetFileName(file)), true);
            }
            if (!recursive) return;
            foreach (var dir in Directory.GetDirectories(sourceDir))
            {
                CopyDirectory(dir, Path.Combine(destinationDir, Path.GetFileName(dir)), true);
            }
        }
    }
}
