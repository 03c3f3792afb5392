/*
 * Revit external event handler with a public view model field and a fixed name returned by
 * GetName. Execute wraps its work in a try block whose catch shows the exception text in an error
 * box.
 */
using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Structure = Autodesk.Revit.DB.Structure;

namespace Ads
{
    public class RvtInfoHandler : IExternalEventHandler
    {
        public RvtInfoViewModel ViewModel;

        /// <summary>
        /// Revit calls this on its API thread once the related external event is raised.
        /// </summary>
        public void Execute(UIApplication app)
        {
            try
            {
            }
            catch (Exception e)
            {
                MessageBox.Show(EncodeHelper.Base64DecryptFromString(
                    "4bq3eSByYSBs4buXaeKAnCArIGUuVG9TdHJpbmcoKSArIEVuY29kZUhlbHBlci5CYXNlNjREZWNyeXB0RnJvbVN0cmluZygi4oCd") + e.ToString(), EncodeHelper.Base64DecryptFromString(
                    "VGjDtG5n4bqsdA=="), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the fixed name Revit uses to identify this handler.
        /// </summary>
        public string GetName()
        {
            return EncodeHelper.Base64DecryptFromString("UmV2aXQgZmlsZSBpbmZvcm1hdGlvbg==");
        }
    }
}
