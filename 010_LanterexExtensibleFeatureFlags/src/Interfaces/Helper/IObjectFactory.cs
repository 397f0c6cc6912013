/*
 * Creation contract used by the directory; params lets callers pass constructor arguments inline,
 * as the directory does.
 */
using System;

namespace Lanterex.ExtensibleFeatureFlags.Interfaces.Helper
{
    public interface IObjectFactory
    {
        TInterface Create<TInterface, T>(params object[] arguments) where TInterface : class where T : TInterface;
        TInterface Create<TInterface>(Type type, params object[] arguments) where TInterface : class;
    }
}
