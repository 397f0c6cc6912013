/*
 * Handle for one feature: reports whether it is on and runs code for either outcome.
 */
using System;

namespace Lanterex.ExtensibleFeatureFlags.Interfaces
{
    public interface IFeatureService
    {
        bool IsEnabled { get; }
        IFeatureService Run(Action action);
        void OtherwiseRun(Action action);
    }
}
