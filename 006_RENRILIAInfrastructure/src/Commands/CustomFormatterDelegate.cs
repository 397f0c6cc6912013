/*
 * Adapts a Func<T, string> to ICustomFormatter, ignoring the format string and the provider.
 */
using System;

namespace RENRILIA.Infrastructure.Commands
{
    /// <summary>Formats a value with the given function.</summary>
    public class CustomFormatterDelegate<T> : ICustomFormatter
    {
        private readonly Func<T, string> _format;

        public CustomFormatterDelegate(Func<T, string> format)
        {
            _format = format;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // An argument that is null or not a T reaches the function as default(T).
            return _format(arg is T ? (T)arg : default(T));
        }
    }
}
