using System;
using System.IO;
using System.Reflection;

namespace Ads
{
    /// <summary>While alive, loads the dependency assemblies that are not found from the folder of Ads.dll.</summary>
    public class AssemblyLoader : IDisposable
    {
        private readonly string _folder = Path.GetDirectoryName(typeof(AssemblyLoader).Assembly.Location);

        public AssemblyLoader()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var path = Path.Combine(_folder, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
        }
    }
}
