namespace Torvoto.Services
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     A service set that holds the instances added to it, one per type; adding a type again replaces it.
    /// </summary>
    public abstract class ServiceContainerBase : ServiceProviderBase
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public virtual void AddService(Type serviceType, object serviceInstance)
        {
            ArgumentCheck.IsNotNull(serviceType, "serviceType");
            ArgumentCheck.IsNotNull(serviceInstance, "serviceInstance");

            lock (this.services)
            {
                this.services[serviceType] = serviceInstance;
            }
        }

        public override object GetService(Type serviceType, string key)
        {
            ArgumentCheck.IsNotNull(serviceType, "serviceType");

            lock (this.services)
            {
                object service;
                return this.services.TryGetValue(serviceType, out service) ? service : null;
            }
        }
    }
}
