/*
 * Revit external command, with manual transaction mode, that opens the sign-in/sign-up window.
 * Inside an AssemblyLoader scope it sets up localization, then checks the internet connection. If
 * there is no connection, it shows an error and returns Cancelled. Otherwise it opens the window
 * without blocking, passing the Revit version number to the window's view model. Any exception is
 * shown in a message box, and the command still returns Succeeded.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RestSharp;
using MessageBox = System.Windows.MessageBox;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxButton = System.Windows.MessageBoxButton;
using System.Net.NetworkInformation;

namespace Ads;

[Transaction(TransactionMode.Manual)]
public class SignInSignUpCmd : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        // The loader is disposed when Execute returns, which happens right after the non-modal
        // window opens.
        using (new AssemblyLoader())
        {
            UIApplication uiApp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application app = uiApp.Application;
            
            try
            {
                // The instance is discarded, but it is created before any GetString call below,
                // including the one in the catch block.
                _ = new AToolLanguage(new AConstraint(null));
                // Kiểm tra kết nối internet    
                if (!InternetUtils.IsConnectedToInternet())
                {
                    MessageBox.Show(AToolLanguage.GetString("RP7+bq==PQ=="),
                        AToolLanguage.GetString("5YiG5p54"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return Result.Cancelled;
                }
                // Mở form Sign In/Sign Up
                SignInSignUpViewModel vm = new SignInSignUpViewModel(app.VersionNumber);
                SignInSignUpWindow window = new SignInSignUpWindow(vm);
                // Show does not block, so the window stays open after the command has finished.
                window.Show();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown to the user.
                MessageBox.Show(ex.ToString(), AToolLanguage.GetString("5YiG5p54"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
            return Result.Succeeded;
        }
    }
}
