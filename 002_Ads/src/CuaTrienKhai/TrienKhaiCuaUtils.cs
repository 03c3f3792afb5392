using System.IO;

namespace Ads
{
    public static class CreateIfDoesntExist
    {
        public static void Folder(string path) => Directory.CreateDirectory(path);
    }
}
