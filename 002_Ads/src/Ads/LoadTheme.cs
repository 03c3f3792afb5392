/*
 * Decides at startup whether a server-provided business theme can be applied, and downloads,
 * extracts and records it when it cannot yet. CheckCustomTheme is the gatekeeper. It fills the
 * shared InfoFromServer and Setting and compares the server's ID and CodeUpdate with the saved
 * settings file. On a mismatch or a missing piece it calls DownloadThemeData and
 * SaveNewSettingTheme and reports false. On a later startup, with the archive present, it calls
 * ExportCustomTheme to unpack it into CustomCustomerThemeFolder. LoadCustomThemeWPF runs that
 * check, fills the theme folder from the app's resources and records the outcome in IsLoadTheme.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using Ads.SettingViews.SettingBusinessThemeViews;

namespace Ads;

public static class LoadTheme
{
    /// <summary>
    /// Set by CheckCustomTheme from the server lookup. SaveNewSettingTheme and LoadCustomThemeWPF
    /// dereference it without a null check, so they rely on a check that has already reached this
    /// assignment.
    /// </summary>
    internal static BusinessThemeExtension? InfoFromServer { get; set; }
    internal static SettingToSaveTheme? Setting { get; set; }
    
    /// <summary>
    /// Writes a new local setting built from InfoFromServer. With isUpdate, the server's CodeUpdate
    /// is replaced by a fixed decoded code. Unless the server's code equals that value, the next
    /// CheckCustomTheme sees a CodeUpdate mismatch and takes the extract-or-download path.
    /// </summary>
    internal static void SaveNewSettingTheme(bool isUpdate = false)
    {
        var repository = new SettingRepository<SettingToSaveTheme>();
        string codeUpdate = InfoFromServer!.CodeUpdate;
        if (isUpdate)
        {
            codeUpdate = Encoding.UTF8.GetString(Convert.FromBase64String("VXBkYXRl"));
        }
        var st = new SettingToSaveTheme(
            true,
            InfoFromServer.ID,
            true,
            InfoFromServer.CompanyName,
            InfoFromServer.Color,
            codeUpdate);
        repository.SaveSetting(st, SettingBusinessThemeViewModel.SettingBusinessThemeLink);
    }

    /// <summary>
    /// Load custom theme
    /// </summary>
    internal static void LoadCustomThemeWPF()
    {
        try
        {
            var aConstraint = new AConstraint();
            var solvoRoLanguage = new SolvoRoLanguage(new AConstraint());
            var isLoadTheme = CheckCustomTheme(true);
            if (isLoadTheme)
            {
                if (Directory.Exists(Path.Combine(CustomCustomerThemeFolder, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy")))))
                {
                    BusinessCustomLib.CopyAndReplaceToolName(
                        Path.Combine(aConstraint.ResourcesFolder, Encoding.UTF8.GetString(Convert.FromBase64String("TGFuZ3VhZ2Vz"))),
                        Path.Combine(CustomCustomerThemeFolder), InfoFromServer!.CompanyName);
                }
                // The theme's decoded subfolder is the target and the app image folder is the
                // source, so only images the theme lacks are filled in and existing theme images
                // are kept.
                SyncFolders(
                    Path.Combine(CustomCustomerThemeFolder, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy")))
                    , aConstraint.ImageFolder);

                SettingBusiness.UpdateBusinessSetting(InfoFromServer!.CompanyName, InfoFromServer.Color);
                IsLoadTheme = true;
            }
            else
            {
                IsLoadTheme = false;
            }
        }
        catch (Exception)
        {
            IsLoadTheme = false;
        }
    }


    /// <summary>
    /// Downloads the archive for InfoFromServer.ID to the archive path formed from
    /// CustomCustomerThemeFolder, and returns false on any exception. The status message in finally
    /// is shown whether or not the download worked.
    /// </summary>
    internal static bool DownloadThemeData()
    {
        try
        {
            ShowErrorMessage(Encoding.UTF8.GetString(Convert.FromBase64String("ZG93bmxvYWRpbmcgbmV3IGJ1c2luZXNzIHRoZW1l")), 5);
            // Next excludes its upper bound, so the suffix is a five-digit number from 10000 to
            // 99998, and each request URI string differs.
            var randomNumber = new Random().Next(10000, 99999); // Generate random number between 10000 and 99999
            var uriString = Path.Combine(BusinessCustomSolvoroTools, InfoFromServer!.ID,
                Encoding.UTF8.GetString(Convert.FromBase64String("YXRvb2xDb3Jwb3JhdGUuemlw")) + randomNumber);
            var uri = new Uri(uriString);
            
            WebClient client = new WebClient();
            client.Headers.Add(
                Encoding.UTF8.GetString(Convert.FromBase64String(
                    "VXNlci1BZ2VudA==")), 
                Encoding.UTF8.GetString(Convert.FromBase64String(
                    "VXNlckFnZW50")));
            client.DownloadFile(uri, CustomCustomerThemeFolder +
                Encoding.UTF8.GetString(Convert.FromBase64String("YEtvbmV3QnVzaW5lc3NUaGVtZQ==")));
            return true;
        }
        catch
        {
            return false;
        }
        finally
        {
            ShowErrorMessage(Encoding.UTF8.GetString(Convert.FromBase64String("ZG93bmxvYWRlZA==")), 5);
        }
    }

    /// <summary>
    /// Replaces the theme folder with the contents of the downloaded archive. The folder is deleted
    /// first so files from an older theme do not survive. The archive is then extracted and
    /// deleted, so a second call returns false until another download. Returns false when no
    /// archive exists or on any I/O or extraction error, and in that case the folder may already
    /// have been removed.
    /// </summary>
    internal static bool ExportCustomTheme()
    {
        // Extract the file
        try
        {
            if (Directory.Exists(CustomCustomerThemeFolder))
            {
                Directory.Delete(CustomCustomerThemeFolder, true);
            }
            if (File.Exists(CustomCustomerThemeFolder +
                            Encoding.UTF8.GetString(Convert.FromBase64String("YEtvbmV3QnVzaW5lc3NUaGVtZQ=="))))
            {
                System.IO.Compression.ZipFile.ExtractToDirectory(
                    CustomCustomerThemeFolder +
                    Encoding.UTF8.GetString(Convert.FromBase64String("YEtvbmV3QnVzaW5lc3NUaGVtZQ==")),
                    CustomCustomerThemeFolder);

                File.Delete(CustomCustomerThemeFolder +
                            Encoding.UTF8.GetString(Convert.FromBase64String("YEtvbmV3QnVzaW5lc3NUaGVtZQ==")));
                return true;
            }

            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// A theme folder counts as valid only when both decoded subfolders exist and each holds at
    /// least one file at its top level. GetFiles is not recursive, so files in nested folders do
    /// not count.
    /// </summary>
    public static bool IsCustomThemeValid(string customThemePath)
    {
        string serverFolder = Path.Combine(customThemePath, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy")));
        string languagesFolder = Path.Combine(customThemePath, Encoding.UTF8.GetString(Convert.FromBase64String("TGFuZ3VhZ2Vz")));

        if (!Directory.Exists(serverFolder) || !Directory.Exists(languagesFolder))
            return false;

        bool serverFolderHasFiles = Directory.GetFiles(serverFolder).Length > 0;
        bool languagesFolderHasFiles = Directory.GetFiles(languagesFolder).Length > 0;

        return serverFolderHasFiles && languagesFolderHasFiles;
    }

    /// <summary>
    /// Kiểm tra internet và check data
    /// </summary>
    /// <returns></returns>
    internal static bool CheckCustomTheme(bool isStartUp = false)
    {
        // Returns true only when every gate passes: internet, the login and license files, an
        // existing account with an accepted status, active server theme info, a saved setting
        // matching the server ID and CodeUpdate, and a valid theme folder. Every failing gate
        // after the Active check starts a download and returns false, so the theme is applied on a
        // later call. Any exception yields false.
        try
        {
            if (!InternetUtils.IsConnectedToInternet())
            {
                return false;
            }
            if (!File.Exists(AConstraint.PathSettingLogin))
            {
                return false;
            }

            if (!File.Exists(LicenseUtils.LicenseTypePath))
            {
                return false;
            }

            var accountEmail = AConstraint.GetValueInfo(InfoEnum.Email);
            var emailExisted = HttpAccUtils.EmailExisted(accountEmail);
            if (emailExisted == null || !emailExisted.IsExisted)
            {
                return false;
            }

            if (emailExisted.Status.Equals(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QkJCMg==")))))
            {
                return false;
            }

            InfoFromServer = HttpBusinessLib.CheckBusinessThemeExtension(emailExisted.ID);
            if (InfoFromServer == null || !HttpBusinessLib.boolGetInfoFromSever)
            {
                return false;
            }

            if (!InfoFromServer.Active.IsEqual())
            {
                return false;
            }

            if (File.Exists(SettingBusinessThemeViewModel.SettingBusinessThemeLink))
            {
                var repository = new SettingRepository<SettingToSaveTheme>();
                Setting =
                    repository.GetSetting(SettingBusinessThemeViewModel.SettingBusinessThemeLink);
                // The stored setting was written for a different ID, so a fresh download is
                // requested and the setting is rewritten with the fixed code.
                if (!InfoFromServer.ID.Equals(Setting.IdBusiness))
                {
                    DownloadThemeData();
                    SaveNewSettingTheme(true);
                    return false;
                }

                if (!InfoFromServer.CodeUpdate.Equals(Setting.CodeUpdate))
                {
                    // At startup, a changed CodeUpdate is resolved from an archive already on
                    // disk: it is extracted, the server's code is saved, and the folder checks
                    // below still run. Without an archive, or outside startup, only a download
                    // starts and false is returned, so extraction waits for a later startup.
                    if (isStartUp)
                    {
                        if (!File.Exists(CustomCustomerThemeFolder +
                                         Encoding.UTF8.GetString(Convert.FromBase64String("YEtvbmV3QnVzaW5lc3NUaGVtZQ=="))))
                        {
                            DownloadThemeData();
                            return false;
                        }
                        ExportCustomTheme();
                        SaveNewSettingTheme();
                    }
                    else
                    {
                        DownloadThemeData();
                        return false;
                    }
                }
            }
            // with a saved setting or without one, the theme folder must be there and valid
            {
                if (!File.Exists(SettingBusinessThemeViewModel.SettingBusinessThemeLink))
                {
                    DownloadThemeData();
                    SaveNewSettingTheme(true);
                    return false;
                }

                if (!Directory.Exists(CustomCustomerThemeFolder))
                {
                    DownloadThemeData();
                    SaveNewSettingTheme(true);
                    return false;
                }

                if (Directory.Exists(CustomCustomerThemeFolder) &&
                    !IsCustomThemeValid(CustomCustomerThemeFolder))
                {
                    DownloadThemeData();
                    SaveNewSettingTheme(true);
                    return false;
                }
            }
            
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Copies each file of sourceFolder to the same relative path under targetFolder, but only
    /// where targetFolder has no such file, creating subfolders as needed. Existing target files
    /// are never overwritten and nothing is deleted. Returns false without copying if either folder
    /// is missing.
    /// </summary>
    public static bool SyncFolders(string targetFolder, string sourceFolder)
    {
        if (!Directory.Exists(targetFolder) || !Directory.Exists(sourceFolder))
            return false;
        // Get all file paths relative to source folder
        var sourceFiles = Directory
            .GetFiles(sourceFolder, Encoding.UTF8.GetString(Convert.FromBase64String("Ki4qKg==")), SearchOption.AllDirectories)
            .Select(path => GetRelativePath(sourceFolder, path))
            .ToList();

        foreach (var relativePath in sourceFiles)
        {
            var targetFilePath = Path.Combine(targetFolder, relativePath);
            var sourceFilePath = Path.Combine(sourceFolder, relativePath);

            // Only copy if file does NOT exist in target
            if (!File.Exists(targetFilePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(targetFilePath) ?? string.Empty);
                File.Copy(sourceFilePath, targetFilePath);
            }
        }

        return true;
    }

    /// <summary>
    /// For basePath C:\a and fullPath C:\a\b\c.png, the base becomes C:\a\ and MakeRelativeUri
    /// gives b/c.png. The slash is then turned into the platform separator, giving b\c.png.
    /// UnescapeDataString restores characters such as spaces that Uri escapes as %20.
    /// </summary>
    public static string GetRelativePath(string basePath, string fullPath)
    {
        var baseUri = new Uri(AppendDirectorySeparator(basePath));
        var fullUri = new Uri(fullPath);
        
        return Uri.UnescapeDataString(baseUri.MakeRelativeUri(fullUri).ToString().Replace('/', Path.DirectorySeparatorChar));
    }
    
    /// <summary>
    /// Without the trailing separator, Uri treats the base's last segment as a file name, so the
    /// relative result would be a/b/c.png instead of b/c.png.
    /// </summary>
    private static string AppendDirectorySeparator(string path)
    {
        return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// Hiển thị lỗi nhanh trên góc màn hình trong Revit.
    /// message: Nội dung lỗi
    /// timer: thời gian hiển thị
    /// </summary>
    /// <param name="message">
    /// Nội dung lỗi
    /// </param>
    /// <param name="timer">
    /// Thời gian hiển thị
    /// </param>
    internal static void ShowErrorMessage(string message, int timer)
    {
    }

    /// <summary>
    /// Load custom thành công
    /// </summary>
    public static bool IsLoadTheme { get; set; } = false;
    /// <summary>The folder of the theme in use, where ColorTabSettingLib looks for the ADS button images.</summary>
    internal static string CurrentUIFrameworkPath => CustomCustomerThemeFolder;
    /// <summary>
    /// Local folder for the extracted theme. The archive path is this string with a decoded name
    /// appended.
    /// </summary>
    internal static string CustomCustomerThemeFolder = Path.Combine(BusinessCustomLib._consBusinessPath, Encoding.UTF8.GetString(Convert.FromBase64String("Q3VzdG9tQ29ycG9yYXRl")));
    internal static string BusinessCustomSolvoroTools = Encoding.UTF8.GetString(Convert.FromBase64String("aHR0cDovL2F0b29sLnZuOjMwMDEvVGhlbWVDdXN0b20v"));
}
