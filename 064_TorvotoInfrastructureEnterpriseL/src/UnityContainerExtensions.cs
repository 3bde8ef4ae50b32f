namespace Torvoto.Infrastructure.EnterpriseLibrary
{
    using System.Collections.Generic;
    using System.Linq;

    using Unity;
    using Unity.Lifetime;

    public static class UnityContainerExtensions
    {
        /// <summary>
        /// Makes IEnumerable&lt;T&gt; resolve to every named T registration (ResolveAll; an unnamed one is left out),
        /// built on the first resolve and kept, so T types registered after that are not in it. (The mapping of
        /// IEnumerable&lt;T&gt; to T[] fails under Unity 5, which builds the array through its int constructor.)
        /// </summary>
        public static IUnityContainer RegisterNamedSequence<T>(this IUnityContainer container)
        {
            return container.RegisterFactory<IEnumerable<T>>(c => c.ResolveAll<T>().ToArray(), new ContainerControlledLifetimeManager());
        }
    }
}
