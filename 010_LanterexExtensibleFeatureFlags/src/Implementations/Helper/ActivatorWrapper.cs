/*
 * Creates instances by reflection and casts them to the requested type. It throws
 * InvalidCastException when the created object does not implement that type.
 */
using Lanterex.ExtensibleFeatureFlags.Interfaces.Helper;
using System;
using System.Globalization;
using System.Linq;

namespace Lanterex.ExtensibleFeatureFlags.Implementations.Helper
{
    internal class ActivatorWrapper : IActivatorWrapper
    {
        public T CreateInstance<T>(Type objectType, object[] arguments) where T : class
        {
            if (objectType == null)
                throw new ArgumentNullException(nameof(objectType));
            T instance;
            // Null or empty arguments use the parameterless constructor, non-public ones included;
            // with arguments, only public constructors matching them can be used.
            if (arguments == null || !arguments.Any())
                instance = Activator.CreateInstance(objectType, true) as T;
            else
                instance = Activator.CreateInstance(objectType, arguments) as T;
            if (instance != null)
                return instance;

            throw new InvalidCastException(string.Format(CultureInfo.InvariantCulture,
                "Type {0} does not implement interface {1}.", objectType.Name, typeof(T)));
        }
    }
}
