/*
 * Revit command that, when the machine is online and a user is signed in, builds a web address and
 * opens it. The address joins Base64-encoded fixed pieces with the signed-in user's name, email
 * and phone, each URL-escaped. When offline, the command shows an error and returns Failed. When
 * no user is signed in, it shows a message instead. Exceptions are shown in message boxes, and
 * every path except the offline one returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Text;
using System.Windows;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class BuyPremiumCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (AssemblyLoader assemblyLoader = new AssemblyLoader())
            {
                SolvoRoLanguage solvoRoLanguage = new SolvoRoLanguage(new AConstraint(null));
                try
                {
                    // The connectivity check runs first, so nothing about the sign-in is read
                    // while offline; this is the only branch that reports Failed to Revit.
                    if (!InternetUtils.IsConnectedToInternet())
                    {
                        MessageBox.Show(SolvoRoLanguage.GetString(0xB1851A6D), SolvoRoLanguage.GetString(0xB1853F75), MessageBoxButton.OK, MessageBoxImage.Error);
                        return Result.Failed;
                    }

                    if (AConstraint.IsSignedIn())
                    {
                        try
                        {
                            SignInSetting signInSetting = AConstraint.GetSignInSetting();
                            string userName = signInSetting.Name;
                            string userEmail = signInSetting.Email;
                            string phoneNumber = signInSetting.Phone;

                            string baseUrl = Encoding.UTF8.GetString(Convert.FromBase64String("aHR0cHM6Ly9hdG9vbHMtZGlyZWN0LmNvbS9waXBlbGluZS5odG1s"));

                            // Each user value goes through Uri.EscapeDataString so that spaces, @
                            // or & inside it cannot break the query string. A null name, email or
                            // phone makes EscapeDataString throw, and the catch below turns that
                            // into an error box.
                            string url =
                                $"{baseUrl}" +
                                $"{Encoding.UTF8.GetString(Convert.FromBase64String("P3Byb2R1Y3RfaWQ9MjQ="))}" +
                                $"{Encoding.UTF8.GetString(Convert.FromBase64String("Jm5hbWU9"))}{Uri.EscapeDataString(userName)}" +
                                $"{Encoding.UTF8.GetString(Convert.FromBase64String("JmVtYWlsPQ=="))}{Uri.EscapeDataString(userEmail)}" +
                                $"{Encoding.UTF8.GetString(Convert.FromBase64String("JnBob25lPQ=="))}{Uri.EscapeDataString(phoneNumber)}";
                            AProcess.OpenWebsite(url);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), SolvoRoLanguage.GetString(0xB1851A6D), MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show(SolvoRoLanguage.GetString(0x329AFC3D), SolvoRoLanguage.GetString(0xA3C502C0), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), SolvoRoLanguage.GetString(0xB1851A6D), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return Result.Succeeded;
            }
        }

    }
}
