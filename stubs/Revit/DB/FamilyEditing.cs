// Revit stand-in (not Revit): a loaded family opened as a family document and saved as a family file.
using System.IO;

namespace Autodesk.Revit.DB
{
    public class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
    }

    public partial class Document
    {
        /// <summary>Stand-in: the family document of a loaded family (titled by the family's name).</summary>
        public Document EditFamily(Family loadedFamily)
        {
            return new Document(loadedFamily.Name) { IsFamilyDocument = true, Application = Application };
        }

        /// <summary>Stand-in: writes the family file (its text is the document's title; LoadFamily reads the file's name).</summary>
        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && !options.OverwriteExistingFile)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The file exists already.");
            File.WriteAllText(filepath, Title);
            PathName = filepath;
        }

        public bool Close(bool saveModified) => true;
    }
}
