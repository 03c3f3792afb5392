/*
 * Loads the door-assembly family, and then all sibling .rfa files in its folder, into a Revit
 * document; each load operation runs in its own transaction.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class LoadFamily
    {
        /// <summary>
        /// Static initializers run in textual order, so cst is built before famPath reads its
        /// ResourcesFolder.
        /// </summary>
        internal static AConstraint cst = new AConstraint(null);
        internal static string famPath = System.IO.Path.Combine(cst.ResourcesFolder, "Families", "ADS_M", AllFamilyName.DoorAssembly);
        /// <summary>
        /// Extension method that opens its own transaction, so it must be called while no other
        /// transaction is open on doc. When LoadFamily returns false, nothing is activated.
        /// </summary>
        internal static void LoadFamilyDoorAssembly(this Document doc)
        {
            using (Transaction tr = new Transaction(doc))
            {
                tr.Start("Load Family");
                try
                {
                    bool isLoaded = doc.LoadFamily(famPath, out var family);
                    if (isLoaded)
                    {
                        foreach (var symbolId in family.GetFamilySymbolIds())
                        {
                            FamilySymbol f = doc.GetElement(symbolId) as FamilySymbol;
                            if (f != null)
                                if (!f.IsActive)
                                    f.Activate();
                            // The break ends the loop after the first symbol id, so at most one
                            // symbol is ever checked and activated.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception is shown to the user, and the transaction is still committed
                    // afterwards.
                    MessageBox.Show(ex.ToString());
                }

                tr.Commit();
            }
        }

        /// <summary>Loads every family shipped in the ADS_M folder (tags, breaks…), those not yet in the document.</summary>
        internal static void LoadAllFamily(Document doc)
        {
            using (Transaction tr = new Transaction(doc))
            {
                tr.Start("Load Family");
                // Searches only the top level of the folder that holds the door-assembly family.
                // The result of each LoadFamily call is ignored.
                foreach (var path in System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(famPath), "*.rfa"))
                    doc.LoadFamily(path, out _);
                tr.Commit();
            }
        }
    }
}
