using System;
using System.Collections.Generic;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>Tells which service contract was added.</summary>
    public class ServiceAddedEventArg : EventArgs
    {
        public ServiceAddedEventArg(Type serviceContract)
        {
            ServiceContract = serviceContract;
        }

        public Type ServiceContract { get; private set; }
    }

    /// <summary>
    /// The program's services by contract: the shell and the modules add them, the view models get them.
    /// </summary>
    public class ServiceContainer
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Func<object>> _creators = new Dictionary<Type, Func<object>>();

        public static ServiceContainer Instance { get; } = new ServiceContainer();

        public event EventHandler<ServiceAddedEventArg> onServiceAdded;

        public void AddService<T>(T service)
        {
            AddService(service, null);
        }

        /// <summary>Adds the service, or, where it is null, the creator that makes it on first use.</summary>
        public void AddService<T>(T service, Func<T> creator)
        {
            lock (_services)
            {
                _services.Remove(typeof(T));
                _creators.Remove(typeof(T));
                if (service != null)
                {
                    _services[typeof(T)] = service;
                }
                else if (creator != null)
                {
                    _creators[typeof(T)] = () => creator();
                }
                else
                {
                    return;
                }
            }
            onServiceAdded?.Invoke(this, new ServiceAddedEventArg(typeof(T)));
        }

        /// <summary>The service added for the contract, or null where none was.</summary>
        public T GetService<T>()
        {
            lock (_services)
            {
                object service;
                if (!_services.TryGetValue(typeof(T), out service))
                {
                    Func<object> creator;
                    if (!_creators.TryGetValue(typeof(T), out creator)) { return default(T); }
                    service = creator();
                    _services[typeof(T)] = service;
                    _creators.Remove(typeof(T));
                }
                return (T)service;
            }
        }

        public bool IsServiceAvailable<T>()
        {
            lock (_services)
                return _services.ContainsKey(typeof(T)) || _creators.ContainsKey(typeof(T));
        }

        public void RemoveService<T>()
        {
            lock (_services)
            {
                _services.Remove(typeof(T));
                _creators.Remove(typeof(T));
            }
        }
    }
}
