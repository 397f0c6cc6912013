/*
 * Runs an action or a function under a lock, guarding the directory's shared state.
 */
using System;
namespace Lanterex.ExtensibleFeatureFlags.Interfaces
{
    internal interface ISyncLockWrapper
    {
        void Lock(Action action);
        T Lock<T>(Func<T> action) where T : class;
    }
}
