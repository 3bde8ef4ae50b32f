/*
 * An abstract service container on top of the graphics design service provider. It declares every
 * IServiceContainer add and remove overload for subclasses to implement. Its one concrete member,
 * the generic AddService, registers under the compile-time type argument.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace FenviDor.GraphicsDesign.Services
{
    public abstract class GraphicsDesignServiceContainer : GraphicsDesignServiceProvider, System.ComponentModel.Design.IServiceContainer
    {
        public abstract void AddService(Type serviceType, object serviceInstance);
        public abstract void AddService(Type serviceType, object serviceInstance, bool promote);
        public abstract void AddService(Type serviceType,
                                        System.ComponentModel.Design.ServiceCreatorCallback callback);

        public abstract void AddService(Type serviceType,
                                        System.ComponentModel.Design.ServiceCreatorCallback callback, bool promote);
        public abstract void RemoveService(Type serviceType);
        public abstract void RemoveService(Type serviceType, bool promote);

        /// <summary>
        /// Adds the instance under the type the caller names, as AddService(typeof(T), instance).
        /// </summary>
        public void AddService<T>(T serviceInstance)
        {
            // The key is typeof(T), not the instance's runtime type. For example,
            // AddService<IGraphicsClipboard>(x) registers x as IGraphicsClipboard, even when x is
            // a more derived class.
            AddService(typeof(T), serviceInstance);
        }
    }
}
