using System;
using System.Diagnostics;

namespace Ads
{
    /// <summary>Opens a web page in the browser or a folder in Explorer.</summary>
    public static class AProcess
    {
        public static void Start(string path) => Open(path);

        public static void StartUrl(string url) => Open(url);

        public static void CallLink(string url) => Open(url);

        public static void KAutoHelperOpenLink(string url) => Open(url);

        public static void Diagnostics(string url) => Open(url);

        public static void OpenWebsite(string url) => Open(url);

        public static void OpenFileExplorer(string folder) => Open(folder);

        public static void OpenFolderInExplorer(string folder) => Open(folder);

        private static void Open(string target)
        {
            if (string.IsNullOrEmpty(target)) return;
            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
            }
            catch (Exception)
            {
                // nothing to open it with
            }
        }
    }
}
