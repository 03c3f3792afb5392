// Stand-in for Revit the host program (not Revit): it does Revit's part in starting an add-in command and no more.
// Usage: RevitHost.exe <manifest.addin> <command class>
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: RevitHost.exe <manifest.addin> <command class>");
                return 2;
            }

            var manifest = Path.GetFullPath(args[0]);
            var entry = XDocument.Load(manifest).Descendants("AddIn")
                .FirstOrDefault(a => (string)a.Attribute("Type") == "Command" &&
                                     ((string)a.Element("FullClassName") == args[1] ||
                                      ((string)a.Element("FullClassName"))?.Split('.').Last() == args[1]));
            if (entry == null)
            {
                Console.Error.WriteLine($"No command {args[1]} in {manifest}");
                return 2;
            }

            var assemblyPath = Path.Combine(Path.GetDirectoryName(manifest), (string)entry.Element("Assembly"));
            var command = (IExternalCommand)Assembly.LoadFrom(assemblyPath)
                .GetType((string)entry.Element("FullClassName"), true).GetConstructor(Type.EmptyTypes).Invoke(null);

            var document = new Document();
            document.ActiveView = document.AddElement(new ViewPlan { Name = "Level 1" });
            var message = "";
            Result result;
            try
            {
                result = command.Execute(new ExternalCommandData(new UIApplication(document)), ref message, new ElementSet());
            }
            catch (Exception e)
            {
                // Revit reports a command that throws as failed, with the exception's message.
                result = Result.Failed;
                message = e.GetBaseException().Message;
            }
            Console.WriteLine($"Result: {result}");
            Console.WriteLine($"Message: {message}");
            return 0;
        }
    }
}
