using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Ads
{
    /// <summary>
    /// UI texts by key, from Resources\Languages\vi.xml beside Ads.dll
    /// (&lt;Text Key="..."&gt;text&lt;/Text&gt;). A key that is not in the table is its own text.
    /// </summary>
    public class AToolLanguage
    {
        private static Dictionary<string, string> _texts;

        /// <summary>Loads the table from the Resources folder of the constraint.</summary>
        public AToolLanguage(AConstraint constraint)
        {
            _texts = Load(constraint.ResourcesFolder);
        }

        public static string GetString(string key)
        {
            if (key == null) return string.Empty;
            if (_texts == null) _texts = Load(new AConstraint().ResourcesFolder);
            return _texts.TryGetValue(key, out var text) ? text : key;
        }

        private static Dictionary<string, string> Load(string resourcesFolder)
        {
            var texts = new Dictionary<string, string>();
            try
            {
                var path = Path.Combine(resourcesFolder, AText.c057, "vi.xml");
                if (!File.Exists(path)) return texts;
                foreach (var element in XDocument.Load(path).Descendants(AText.c061))
                {
                    var key = (string)element.Attribute("Key");
                    if (key != null) texts[key] = element.Value;
                }
            }
            catch (Exception)
            {
                // an unreadable table leaves every key as its own text
            }
            return texts;
        }
    }
}
