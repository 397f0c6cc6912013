using System;

namespace RENRILIA.Infrastructure.Helpers
{
    public static class Paths
    {
        /// <summary>The path of the special folder, made where it does not exist yet.</summary>
        public static string GetSpecialFolder(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder, Environment.SpecialFolderOption.Create);
        }
    }
}
