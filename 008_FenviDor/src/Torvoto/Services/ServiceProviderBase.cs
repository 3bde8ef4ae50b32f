namespace Torvoto.Services
{
    using System;

    /// <summary>
    ///     Base of the service sets: a service is found by its type and, where one is given, its key.
    /// </summary>
    public abstract class ServiceProviderBase : IServiceProvider
    {
        /// <summary>The service, or null when there is none.</summary>
        public abstract object GetService(Type serviceType, string key);

        public object GetService(Type serviceType)
        {
            return this.GetService(serviceType, null);
        }

        public T GetService<T>(string key = null)
        {
            return (T)this.GetService(typeof(T), key);
        }

        /// <exception cref="ServiceNotFoundException">The service is not there.</exception>
        public T GetRequiredService<T>(string key = null)
        {
            object service = this.GetService(typeof(T), key);
            if (service == null)
            {
                throw new ServiceNotFoundException(typeof(T));
            }

            return (T)service;
        }
    }
}
