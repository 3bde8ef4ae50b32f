/*
 * Adapts an ICSharpCode.WpfDesign service container to the GraphicsDesignServiceContainer base
 * type by forwarding unnamed lookups and plain registrations to it. Named lookups return null,
 * while promotion, callback registration and removal throw NotSupportedException, so callers can
 * only add instances and query by type.
 */
using System;
using System.ComponentModel.Design;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign.Services;
using ServiceContainer = ICSharpCode.WpfDesign.ServiceContainer;

// ReSharper disable once CheckNamespace
namespace DesignServices.Container
{
    class DesignServiceContainer : GraphicsDesignServiceContainer
    {
        /// <summary>
        /// Held as object and cast back to the WpfDesign ServiceContainer at each use; the
        /// constructor only ever stores that type.
        /// </summary>
        private readonly object _wrappedContainer;

        public DesignServiceContainer([NotNull]ServiceContainer serviceContainer)
        {
            if (serviceContainer == null)
                throw new ArgumentNullException("serviceContainer");
            this._wrappedContainer = serviceContainer;
        }

        public override object GetService(Type serviceType, string name)
        {
            // Any non-null name returns null without asking the wrapped container.
            if (name != null)
                return null;
            return ((ServiceContainer) this._wrappedContainer).GetService(serviceType);
        }

        public override void AddService(Type serviceType, object service)
        {
            ((ServiceContainer) this._wrappedContainer).AddService(serviceType, service);
        }

        /// <summary>
        /// Promotion is not supported; only the two-argument overload registers services.
        /// </summary>
        public override void AddService(Type serviceType, object service, bool promote)
        {
            throw new NotSupportedException();
        }

        public override void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            throw new NotSupportedException();
        }

        public override void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            throw new NotSupportedException();
        }

        public override void RemoveService(Type serviceType)
        {
            throw new NotSupportedException();
        }

        public override void RemoveService(Type serviceType, bool promote)
        {
            throw new NotSupportedException();
        }
    }
}
