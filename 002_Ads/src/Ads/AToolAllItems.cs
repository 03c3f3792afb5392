using System.IO;
using System.Xml.Linq;

namespace Ads
{
    /// <summary>One ribbon tool as the add-in's manifest describes it.</summary>
    public class ItemRibbonExtension
    {
        public string NameTreeView { get; set; }
        public string Tooltip { get; set; }
        public string LonAdsescription { get; set; }
        public string Image { get; set; }
        public bool IsPremium { get; set; }
    }

    public static class RibbonMethod
    {
        /// <summary>The add-in's assembly file ("Ads.dll").</summary>
        public static string DllName => Path.GetFileName(typeof(RibbonMethod).Assembly.Location);
    }

    /// <summary>The ribbon tools: the commands of the Revit manifest (.addin) shipped beside the add-in's assembly.</summary>
    public static class AToolAllItems
    {
        /// <summary>The command with this full class name in dllName's manifest; null when it lists none.</summary>
        public static ItemRibbonExtension SelectTool(string dllName, string id)
        {
            var folder = Path.GetDirectoryName(typeof(AToolAllItems).Assembly.Location);
            var manifest = Path.Combine(folder, Path.ChangeExtension(dllName, ".addin"));
            if (!File.Exists(manifest)) return null;
            var addIn = XDocument.Load(manifest).Root.Elements("AddIn")
                .FirstOrDefault(a => (string)a.Element("FullClassName") == id && (string)a.Element("Assembly") == dllName);
            return addIn == null
                ? null
                : new ItemRibbonExtension
                {
                    NameTreeView = (string)addIn.Element("Text"),
                    Tooltip = (string)addIn.Element("Description") ?? "",
                    LonAdsescription = (string)addIn.Element("LongDescription") ?? "",
                    Image = (string)addIn.Element("LargeImage") ?? ""
                };
        }
    }
}
