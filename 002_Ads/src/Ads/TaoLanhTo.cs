/*
 * External command with manual transaction mode. It checks the license first, then opens the
 * lintel window modally over a view model bound to the active UIDocument, provided the document
 * has a structural framing type; otherwise it shows an error box. Execution stats are updated on
 * both of those paths.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class TaoLanhToCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using AssemblyLoader load = new AssemblyLoader();
            // Returns Cancelled before any document access, and in that case the stat is not
            // updated.
            if (!LicenseUtils.CheckRemainingTime(GetType().Name))
            {
                return Result.Cancelled;
            }
            UIApplication uIApplication = commandData.Application;
            UIDocument uIDocument = uIApplication.ActiveUIDocument;
            Document document = uIDocument.Document;
            if (LintelLib.CheckAnyBeamType(document))
            {
                TaoLanhToViewModel viewModel = new TaoLanhToViewModel(uIDocument);
                TaoLanhToWindow window = new TaoLanhToWindow(viewModel);
                window.ShowDialog();
            }
            else
            {
                MessageBox.Show("Chưa có loại Lintel để tạo", "Thông báo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            LicenseUtils.UpdateExecutionStat(GetType().Name);
            return Result.Succeeded;
        }
    }
}
