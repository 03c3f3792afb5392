using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using OpenMcdf;

namespace TELRANOR
{
    /// <summary>What AToolRvt shows of a Revit file.</summary>
    public class RevitFile
    {
        public string Guid { get; set; }
        public string Version { get; set; }
        public string FullPath { get; set; }
        public string FilenameExt { get; set; }
        public string Worksharing { get; set; }
    }

    /// <summary>Reads the header of a Revit file (.rvt/.rfa/.rte) without Revit.</summary>
    public static class Revit
    {
        /// <summary>
        /// Reads the file's BasicFileInfo stream (an OLE compound file stream of UTF-16 text lines).
        /// Throws when the file is not a Revit compound file.
        /// </summary>
        public static RevitFile GetRevitFileInfo(string path)
        {
            var fullPath = Path.GetFullPath(path);
            string text;
            using (var root = RootStorage.OpenRead(fullPath))
            using (var stream = root.OpenStream("BasicFileInfo"))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                var bytes = memory.ToArray();
                // The text lines may start at an even or an odd offset of the stream.
                text = Encoding.Unicode.GetString(bytes) + "\n" + Encoding.Unicode.GetString(bytes, 1, bytes.Length - 1);
            }

            var version = Regex.Match(text, @"Format:\s*(\d{4})");
            if (!version.Success) version = Regex.Match(text, @"Autodesk Revit (\d{4})");
            if (!version.Success) throw new InvalidDataException("No Revit version in " + fullPath);
            var guid = Regex.Match(text, @"Unique Document GUID:\s*([0-9A-Fa-f-]{36})");
            return new RevitFile
            {
                Guid = guid.Success ? guid.Groups[1].Value : fullPath,
                Version = version.Groups[1].Value,
                FullPath = fullPath,
                FilenameExt = Path.GetFileName(fullPath),
                Worksharing = Regex.Match(text, @"Worksharing:\s*([^\r\n\0]*)").Groups[1].Value.Trim()
            };
        }
    }
}
