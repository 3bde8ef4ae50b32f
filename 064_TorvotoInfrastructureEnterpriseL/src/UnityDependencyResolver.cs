/*
 * Wraps a Unity container behind IDependencyResolver. The constructor registers both the container
 * and this resolver in that container, so either can be injected. Each public method checks its
 * arguments before forwarding to the container. ResolveAll merges the named registrations with the
 * unnamed default one, and disposing the resolver disposes the wrapped container.
 */
namespace Torvoto.Infrastructure.EnterpriseLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Annotations;

    using Unity;
    using Unity.Resolution;

    /// <summary>
    ///     Provides an implementation of the dependency injection given by the provisioning of Unity containers.
    /// </summary>
    public class UnityDependencyResolver : DisposableResource, IDependencyResolver
    {
        #region Fields

        private readonly IUnityContainer unityContainer;

        #endregion

        #region Contructors and Destructors

        public UnityDependencyResolver([NotNull]IUnityContainer container)
        {
            ArgumentCheck.IsNotNull(container, "container");

            this.unityContainer = container;
            // Registering the container as an instance of itself lets types that depend on
            // IUnityContainer receive this same container when they are resolved.
            this.unityContainer.RegisterInstance<IUnityContainer>(this.unityContainer);
			// After this, resolving IDependencyResolver from the container returns this resolver
			// rather than building a new one.
			container.RegisterInstance(typeof(IDependencyResolver), this);
        }

        #endregion

        #region Public Methods

        public void Register<T>(T instance)
        {
            ArgumentCheck.IsNotNull(instance, "instance");

            this.unityContainer.RegisterInstance(instance);
        }

        public void Inject<T>(T existing)
        {
            ArgumentCheck.IsNotNull(existing, "existing");

            // BuildUp fills the injection members of an object created elsewhere instead of
            // constructing a new instance.
            this.unityContainer.BuildUp(existing);
        }

        public T Resolve<T>(Type type)
        {
            ArgumentCheck.IsNotNull(type, "type");

            // The cast throws InvalidCastException when the object registered for type is not
            // assignable to T.
            return (T)this.unityContainer.Resolve(type);
        }

        public T Resolve<T>(Type type, string name)
        {
            ArgumentCheck.IsNotNull(type, "type");
            ArgumentCheck.IsNotEmpty(name, "name");

            return (T)this.unityContainer.Resolve(type, name);
        }

        public T Resolve<T>()
        {
            return this.unityContainer.Resolve<T>();
        }

        public T Resolve<T>(string name)
        {
            ArgumentCheck.IsNotEmpty(name, "name");

            return this.unityContainer.Resolve<T>(name);
        }

        public T Resolve<T>(params KeyValuePair<string, object>[] parameters)
        {
            // A null array, passed explicitly, falls back to plain resolution, while an empty
            // array produces no overrides.
            if (parameters == null)
                return this.unityContainer.Resolve<T>();

            // Each pair becomes a ParameterOverride whose Key matches a constructor parameter by
            // name and whose Value is supplied for it.
            return this.unityContainer.Resolve<T>(parameters.Select(param => new ParameterOverride(param.Key, param.Value)).ToArray());
        }

        public object Resolve(Type type, string name)
        {
            return this.unityContainer.Resolve(type, name);
        }

        public IEnumerable<T> ResolveAll<T>()
        {
            // Unity's ResolveAll returns only named registrations, so the unnamed default is
            // resolved separately below.
            var enumerableRegisteredResolveItems = this.unityContainer.ResolveAll<T>();

            T nonNamedRegisteredResolveItem = default(T);
            if (this.unityContainer.IsRegistered(typeof(T)))
            {
                // return also resolve item registered without a name
                nonNamedRegisteredResolveItem = this.unityContainer.Resolve<T>();
            }

            // A default registration that resolves to the type's default value (null for
            // references, 0 for int) is treated as absent and is not appended.
            if (Equals(nonNamedRegisteredResolveItem, default(T)))
            {
                return enumerableRegisteredResolveItems;
            }

            // convert enumerable to list and add nonNamedRegisteredResolveItem, then return as readonly list collection
            var resolvedItemsWithNonNamedRegisteredResolveItem = new List<T>(enumerableRegisteredResolveItems)
            {
                nonNamedRegisteredResolveItem
            };

            // The unnamed item is added last, after all named items.
            return new System.Collections.ObjectModel.ReadOnlyCollection<T>(resolvedItemsWithNonNamedRegisteredResolveItem);
        }

        public bool IsRegistered(Type type, string name = null)
        {
            return this.unityContainer.IsRegistered(type, name);
        }

        public bool IsRegistered<TType>(string name = null)
        {
            return this.unityContainer.IsRegistered<TType>(name);
        }

        public T Resolve<T>(params object[] parameterOverrides)
        {
            // The arguments alternate between names and values at even and odd positions. For
            // example, ("id", 5, "mode", "x") yields two overrides, and every even-position entry
            // must be a string.
            var overrides = new ResolverOverride[(parameterOverrides.Length) / 2];
            for (int i = 0; i < parameterOverrides.Length; i = i + 2)
            {
                overrides[i / 2] = new ParameterOverride((string)parameterOverrides[i], parameterOverrides[i + 1]);
            }

            // A null name selects the unnamed default registration for T.
            return this.unityContainer.Resolve<T>(null, overrides);
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The resolver owns the container, so the container must not be used after the
                // resolver is disposed.
                this.unityContainer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
