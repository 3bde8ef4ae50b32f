namespace Torvoto.Infrastructure
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     The application-wide dependency injection: registers instances and resolves the services of the container
    ///     behind it (see <c>UnityDependencyResolver</c>).
    /// </summary>
    public interface IDependencyResolver : IDisposable
    {
        void Register<T>(T instance);

        void Inject<T>(T existing);

        T Resolve<T>();

        T Resolve<T>(string name);

        T Resolve<T>(Type type);

        T Resolve<T>(Type type, string name);

        T Resolve<T>(params KeyValuePair<string, object>[] parameters);

        /// <summary>Alternating parameter name and value, e.g. {"model", model}.</summary>
        T Resolve<T>(params object[] parameterOverrides);

        object Resolve(Type type, string name);

        IEnumerable<T> ResolveAll<T>();

        bool IsRegistered(Type type, string name = null);

        bool IsRegistered<TType>(string name = null);
    }
}
