/*
 * Check whether an object's runtime type exposes a public method or property of the given name; an
 * overloaded method name makes GetMethod throw AmbiguousMatchException.
 */
using System.Reflection;

namespace Lanterex.Windows.Controls.Extensions
{
    public static class ReflectionExtensions
    {
        public static bool HasMethod(this object src, string methodName) { return src.GetType().GetMethod(methodName) != null; }
        public static bool HasProperty(this object src, string propertyName) { return src.GetType().GetProperty(propertyName) != null; }
    }
}
