namespace Torvoto.Infrastructure
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Static access to the application's <see cref="IDependencyResolver"/>; the program's start hands the
    ///     resolver in with <see cref="Initialize"/>.
    /// </summary>
    public static class IoC
    {
        private static IDependencyResolver resolver;

        public static IDependencyResolver Resolver
        {
            get
            {
                if (resolver == null)
                {
                    throw new InvalidOperationException("IoC is not initialized: the program's start must call IoC.Initialize.");
                }

                return resolver;
            }
        }

        public static void Initialize(IDependencyResolver dependencyResolver)
        {
            ArgumentCheck.IsNotNull(dependencyResolver, "dependencyResolver");

            resolver = dependencyResolver;
        }

        public static T Resolve<T>()
        {
            return Resolver.Resolve<T>();
        }

        public static T Resolve<T>(string name)
        {
            return Resolver.Resolve<T>(name);
        }

        public static T Resolve<T>(Type type)
        {
            return Resolver.Resolve<T>(type);
        }

        public static T Resolve<T>(params object[] parameterOverrides)
        {
            return Resolver.Resolve<T>(parameterOverrides);
        }

        public static IEnumerable<T> ResolveAll<T>()
        {
            return Resolver.ResolveAll<T>();
        }

        public static bool IsRegistered<T>(string name = null)
        {
            return Resolver.IsRegistered<T>(name);
        }
    }
}
