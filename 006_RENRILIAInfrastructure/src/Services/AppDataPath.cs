using System;
using System.IO;
using System.Reflection;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>Where the program keeps its files under the user's application data.</summary>
    internal static class AppDataPath
    {
        public static string Resolve(string fileName)
        {
            if (Path.IsPathRooted(fileName)) { return fileName; }
            var program = Assembly.GetEntryAssembly()?.GetName().Name ?? "RENRILIA";
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RENRILIA", program, fileName);
        }
    }
}
