/*
 * Runs a Revit external command that checks the license, calls MySqlAccLib.GetSoftWareInfors, and
 * then opens a window bound to a new OnlineFamilyHubViewModel. The window is opened inside a
 * TransactionGroup. The group is assimilated on success, or rolled back with Cancelled when an
 * exception occurs after it has started. SynchronizeLicense runs only on paths that reach the
 * Succeeded return.
 */
#region Namespaces

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Drawing.Printing;
using System.Text;
using System.Windows;
using System.Windows.Controls;


using Application = Autodesk.Revit.ApplicationServices.Application;
#endregion

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class OnlineFamilyHubCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            // The AssemblyLoader scope wraps every step, including both license calls, and is
            // disposed on every return path.
            using (new AssemblyLoader())
            {
                // A failed check returns Cancelled before any document or transaction is touched.
                if (!LicenseUtils.ValidateLicense(this.GetType().Name))
                {
                    return Result.Cancelled;
                }
                MySqlAccLib.GetSoftWareInfors();
                UIApplication uiapp = commandData.Application;
                UIDocument uidoc = uiapp.ActiveUIDocument;

                using (TransactionGroup trans = new TransactionGroup(uidoc.Document))
                {
                    trans.Start();
                    try
                    {
                        OnlineFamilyHubViewModel viewModel = new OnlineFamilyHubViewModel(uiapp);
                        string houseName = Encoding.UTF8.GetString(Convert.FromBase64String(""));
                        WindowHelperUtils.AddHouseName(houseName);
                        OnlineFamilyHubWindow menuWindow = new OnlineFamilyHubWindow(viewModel);
                        // Show returns at once rather than waiting for the window to close, so the
                        // group below is assimilated while the window is still open.
                        menuWindow.Show();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                        // If the group never started, control falls through to Assimilate, license
                        // synchronization and Succeeded even after the error box.
                        if (trans.HasStarted())
                        {
                            trans.RollBack();
                            return Result.Cancelled;
                        }
                    }
                    trans.Assimilate();
                }
                LicenseUtils.SynchronizeLicense(this.GetType().Name);
                return Result.Succeeded;
            }
        }
    }
}
