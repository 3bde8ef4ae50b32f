/*
 * Adds IServiceContainer's add and remove operations to the required-service lookups of
 * GraphicsDesignServiceProvider, all abstract.
 */
using System;
using System.ComponentModel.Design;

namespace FenviDor.GraphicsDesign.Services
{
    public abstract class GraphicsDesignServiceContainer : GraphicsDesignServiceProvider, IServiceContainer
    {
        public abstract void AddService(Type serviceType, object serviceInstance);

        /// <summary>
        /// The promote flag comes from IServiceContainer; its effect depends on the implementing
        /// class.
        /// </summary>
        public abstract void AddService(Type serviceType, object serviceInstance, bool promote);

        public abstract void AddService(Type serviceType, ServiceCreatorCallback callback);

        public abstract void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote);

        public abstract void RemoveService(Type serviceType);

        public abstract void RemoveService(Type serviceType, bool promote);
    }
}
