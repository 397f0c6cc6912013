/*
 * Factory that forwards every creation to an activator wrapper, using ActivatorWrapper when none
 * is supplied.
 */
using Lanterex.ExtensibleFeatureFlags.Interfaces.Helper;
using System;

namespace Lanterex.ExtensibleFeatureFlags.Implementations.Helper
{
    internal class ObjectFactory : IObjectFactory
    {
        internal IActivatorWrapper ActivatorWrapper { get; }
        internal ObjectFactory(IActivatorWrapper activatorWrapper = null) =>
            ActivatorWrapper = activatorWrapper ?? new ActivatorWrapper();

        /// <summary>
        /// Here the compiler checks that T implements TInterface; the other overload takes the type
        /// at run time, so a mismatch there shows only as the wrapper's InvalidCastException.
        /// </summary>
        public TInterface Create<TInterface, T>(object[] arguments = null) where TInterface : class 
                                                                            where T : TInterface =>
            ActivatorWrapper.CreateInstance<TInterface>(typeof(T), arguments);

        public TInterface Create<TInterface>(Type type, object[] arguments = null) where TInterface : class =>
            ActivatorWrapper.CreateInstance<TInterface>(type, arguments);
    }
}
