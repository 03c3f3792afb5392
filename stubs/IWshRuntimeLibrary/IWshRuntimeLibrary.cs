// Stand-in for IWshRuntimeLibrary (Windows Script Host, a COM library): only what ATool calls. A shortcut is saved
// as a plain text file holding its target and description, not as a Windows .lnk.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string Description { get; set; }
        string TargetPath { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink) => new WshShortcut(pathLink);
    }

    public class WshShortcut : IWshShortcut
    {
        public WshShortcut(string fullName) => FullName = fullName;

        public string FullName { get; }
        public string Description { get; set; }
        public string TargetPath { get; set; }

        public void Save() => File.WriteAllLines(FullName, new[] { "TargetPath=" + TargetPath, "Description=" + Description });
    }
}
