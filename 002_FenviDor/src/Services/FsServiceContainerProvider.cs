/*
 * Exposes an IServiceProvider through the FsServiceContainer API as a read-only container: unkeyed
 * lookups are forwarded, and both AddService overloads throw NotSupportedException.
 */
using System;
using FenviDor.Hmi.Services;

namespace FenviDor.Services
{
    public class FsServiceContainerProvider : FsServiceContainer
    {
        readonly IServiceProvider _serviceProvider;

        public FsServiceContainerProvider(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            _serviceProvider = serviceProvider;
        }

        public override object GetService(Type serviceType, string key)
        {
            // Keyed services cannot be forwarded to IServiceProvider, so any key returns null.
            if (key != null)
                return null;

            return _serviceProvider.GetService(serviceType);
        }

        public override void AddService(Type serviceType, object serviceInstance)
        {
            throw new NotSupportedException();
        }

        public override void AddService(string key, Type serviceType, object serviceInstance)
        {
            throw new NotSupportedException();
        }
    }
}
