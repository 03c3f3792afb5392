using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ads
{
    /// <summary>
    /// Licence gate before a command and usage log after it. Every check asks the licence server
    /// (HttpUrls.License) about the key in the licence file (LicenseTypePath); it allows the command
    /// only when there is a key and the server answers "1". A missing file, a failure or any other
    /// answer refuses. The names are the ones the commands call.
    /// </summary>
    public static class LicenseUtils
    {
        /// <summary>%AppData%\ATool\License\LicenseType.txt: its first line is the licence key.</summary>
        public static string LicenseTypePath => Path.Combine(new AConstraint().SettingFolder, "License", "LicenseType.txt");

        /// <summary>%AppData%\ATool\Usage.log: one line a command run.</summary>
        private static string UsageLogPath => Path.Combine(new AConstraint().SettingFolder, "Usage.log");

        // Checks before a command: true = the command may run.
        public static bool AuthorizeType(string cmd) => Check(cmd);
        public static bool CheckClassName(string cmd) => Check(cmd);
        public static bool CheckCommandLicense(string cmd) => Check(cmd);
        public static bool CheckLicense(string cmd) => Check(cmd);
        public static bool CheckLicenseAndShowMessage(string cmd) => Check(cmd);
        public static bool CheckLicenses(string cmd) => Check(cmd);
        public static bool CheckLocalCRC(string cmd) => Check(cmd);
        public static bool CheckProgram(string cmd) => Check(cmd);
        public static bool CheckRemainingTime(string cmd) => Check(cmd);
        public static bool CheckRun(string cmd) => Check(cmd);
        public static bool HandleLicewowe(string cmd) => Check(cmd);
        public static bool IsLicensed(string cmd) => Check(cmd);
        public static bool IsPluginFree(string cmd) => Check(cmd);
        public static bool IsValid(string cmd) => Check(cmd);
        public static bool LicenseValidation(string cmd) => Check(cmd);
        public static bool Locked(string cmd) => Check(cmd);
        public static bool ValidateLicense(string cmd) => Check(cmd);
        public static bool ValidateLicenseAndToolAccess(string cmd) => Check(cmd);
        public static bool ValidateLocal(string cmd) => Check(cmd);
        public static bool awx(string cmd) => Check(cmd);

        /// <summary>The check; with writeLog (after the command) it records the run first.</summary>
        public static bool IsValidCommandDateWriteLog(string cmd, bool writeLog = false)
        {
            if (writeLog) Record(cmd);
            return Check(cmd);
        }

        // Records after a command.
        public static void AppenLog(string cmd) => Record(cmd);
        public static void CheckCountCmd(string cmd) => Record(cmd);
        public static void CheckStatusFormDataFileUsage(string cmd) => Record(cmd);
        public static void GhiLogCode(string cmd) => Record(cmd);
        public static void HandleLicecrt(string cmd) => Record(cmd);
        public static void LicenseActive(string cmd) => Record(cmd);
        public static void NumberCommandRun(string cmd) => Record(cmd);
        public static void RecordUsage(string cmd) => Record(cmd);
        public static void RunCommand(string cmd) => Record(cmd);
        public static void SaveName(string cmd) => Record(cmd);
        public static void SaveUsageAfterCommand(string cmd) => Record(cmd);
        public static void SendLog(string cmd) => Record(cmd);
        public static void SetLocalCRC(string cmd) => Record(cmd);
        public static void StartAutoUpdateLicenseAfterInactivity(string cmd) => Record(cmd);
        public static void Supervisor(string cmd) => Record(cmd);
        public static void SynchronizeLicense(string cmd) => Record(cmd);
        public static void UpdateCallTimes(string cmd) => Record(cmd);
        public static void UpdateCountForTool(string cmd) => Record(cmd);
        public static void UpdateExecutionStat(string cmd) => Record(cmd);
        public static void UpdateLastAccessTime(string cmd) => Record(cmd);
        public static void UpdateUsageFromFile(string cmd) => Record(cmd);
        public static void Usage(string cmd) => Record(cmd);
        public static void Used(string cmd) => Record(cmd);
        public static void ViewUsedCmd(string cmd) => Record(cmd);
        public static void awy(string cmd) => Record(cmd);

        private static bool Check(string cmd)
        {
            try
            {
                if (!File.Exists(LicenseTypePath)) return false;
                var key = File.ReadLines(LicenseTypePath).FirstOrDefault()?.Trim();
                if (string.IsNullOrEmpty(key)) return false;
                var answer = HttpUtils.HttpPost(HttpUrls.License,
                    "key=" + Uri.EscapeDataString(key) + "&cmd=" + Uri.EscapeDataString(cmd ?? ""), 5);
                return answer == "1";
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void Record(string cmd, [CallerMemberName] string by = null)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(UsageLogPath));
                File.AppendAllText(UsageLogPath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}\t{cmd}\t{by}{Environment.NewLine}");
            }
            catch (Exception)
            {
                // a usage line that cannot be written is lost
            }
        }
    }
}
