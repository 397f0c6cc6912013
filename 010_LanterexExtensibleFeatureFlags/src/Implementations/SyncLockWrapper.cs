/*
 * Serializes callbacks on one private lock object per instance, so every caller sharing an
 * instance runs one at a time.
 */
using Lanterex.ExtensibleFeatureFlags.Interfaces;
using System;

namespace Lanterex.ExtensibleFeatureFlags.Implementations
{
    internal class SyncLockWrapper : ISyncLockWrapper
    {
        private readonly object _lock;
        internal SyncLockWrapper()
        {
            _lock = new object();
        }
        public void Lock(Action action)
        {
                lock (_lock)
                {
                    if (action == null)
                        return;
                    action.Invoke();
                }
            }
        /// <summary>
        /// A null function returns null without throwing, which the class constraint allows.
        /// </summary>
        public T Lock<T>(Func<T> action) where T : class
        {
            lock (_lock)
                return action?.Invoke();
        }
    }
}
