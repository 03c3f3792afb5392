/*
 * Loads the XML file at Constants.PathCommand; Load throws on a missing file or malformed XML.
 */
using System.Xml;

namespace Ads
{
    public class FindNodesByName
    {
        static void Main()
        {
            // 创建一个XmlDocument对象并加载XML数据
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(Constants.PathCommand);
        }
    }
}
