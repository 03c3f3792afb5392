using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Ads
{
    /// <summary>Brings an already open tool window to the front.</summary>
    public static class WindowHelperUtils
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>The name of the house (the user's company) that the tool windows show, set by the hub command.</summary>
        public static string HouseName { get; private set; } = "";

        public static void AddHouseName(string houseName) => HouseName = houseName ?? "";

        public static void BringProcessToFront(string windowTitle)
        {
            foreach (var process in Process.GetProcesses().Where(p => p.MainWindowTitle.Equals(windowTitle)))
            {
                ShowWindow(process.MainWindowHandle, 9); // SW_RESTORE
                SetForegroundWindow(process.MainWindowHandle);
            }
        }
    }
}
