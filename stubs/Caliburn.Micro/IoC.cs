// Stand-in for Caliburn.Micro's IoC and Execute: the service locator that the bootstrapper fills, and UI-thread marshalling.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    /// <summary>Looks services up through the functions that the bootstrapper (or the host) sets.</summary>
    public static class IoC
    {
        public static Func<Type, string, object> GetInstance = (service, key) =>
        {
            throw new InvalidOperationException("IoC is not initialized.");
        };

        public static Func<Type, IEnumerable<object>> GetAllInstances = service =>
        {
            throw new InvalidOperationException("IoC is not initialized.");
        };

        public static System.Action<object> BuildUp = instance =>
        {
            throw new InvalidOperationException("IoC is not initialized.");
        };

        public static T Get<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }
    }

    /// <summary>Runs actions on the UI thread once a dispatcher is known, else on the calling thread.</summary>
    public static class Execute
    {
        private static System.Action<System.Action> executor = action => action();

        /// <summary>Routes later OnUIThread calls through the current thread's dispatcher.</summary>
        public static void InitializeWithDispatcher()
        {
            executor = DispatcherExecutor.Create();
        }

        public static void ResetWithoutDispatcher()
        {
            executor = action => action();
        }

        public static void OnUIThread(this System.Action action)
        {
            executor(action);
        }

        public static void BeginOnUIThread(this System.Action action)
        {
            DispatcherExecutor.Begin(action);
        }

        public static bool InDesignMode
        {
            get { return DispatcherExecutor.InDesignMode(); }
        }
    }

    internal static class DispatcherExecutor
    {
        public static System.Action<System.Action> Create()
        {
            var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            return action =>
            {
                if (dispatcher.CheckAccess())
                {
                    action();
                }
                else
                {
                    dispatcher.Invoke(action);
                }
            };
        }

        public static void Begin(System.Action action)
        {
            var application = System.Windows.Application.Current;
            if (application == null)
            {
                action();
            }
            else
            {
                application.Dispatcher.BeginInvoke(action);
            }
        }

        public static bool InDesignMode()
        {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject());
        }
    }
}
