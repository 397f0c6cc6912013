/*
 * Check whether an object's runtime type exposes a public method or property of the given name; an
 * overloaded method name counts as present.
 */
using System.Reflection;

namespace Lanterex.Windows.Controls.Extensions
{
    public static class ReflectionExtensions
    {
        public static bool HasMethod(this object src, string methodName) { return System.Array.Exists(src.GetType().GetMethods(), m => m.Name == methodName); }
        public static bool HasProperty(this object src, string propertyName) { return src.GetType().GetProperty(propertyName) != null; }
    }
}
