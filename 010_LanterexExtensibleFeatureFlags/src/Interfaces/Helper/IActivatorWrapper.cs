/*
 * Abstracts reflective creation so the object factory can be given another implementation.
 */
using System;
namespace Lanterex.ExtensibleFeatureFlags.Interfaces.Helper
{
    internal interface IActivatorWrapper
    {
        T CreateInstance<T>(Type objectType, object[] arguments) where T : class;
    }
}
