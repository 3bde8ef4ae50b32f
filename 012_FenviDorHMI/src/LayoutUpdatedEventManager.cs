/*
 * Implements the WPF weak event pattern for GraphStatusInfo.LayoutUpdated, so the source holds no
 * strong reference to listeners. The static AddListener and RemoveListener check their arguments,
 * then pass them to the manager instance for the current thread. WPF calls StartListening when a
 * source gets its first listener, which attaches DeliverEvent to LayoutUpdated, and StopListening
 * detaches it.
 */
using System;
using System.Windows;
using FenviDor.Hmi;

namespace FenviDor.HMI
{
    public class LayoutUpdatedEventManager : WeakEventManager
    {
        public static void AddListener(GraphStatusInfo source, IWeakEventListener listener)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(GraphStatusInfo source, IWeakEventListener listener)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        /// <summary>
        /// Creates and registers the manager on the first request, then returns that same
        /// registered instance.
        /// </summary>
        private static LayoutUpdatedEventManager CurrentManager
        {
            get
            {
                var result = (LayoutUpdatedEventManager) GetCurrentManager(typeof (LayoutUpdatedEventManager));
                if (result == null)
                {
                    result = new LayoutUpdatedEventManager();
                    SetCurrentManager(typeof (LayoutUpdatedEventManager), result);
                }
                return result;
            }
        }

        protected override void StartListening(Object source)
        {
            var info = source as GraphStatusInfo;
            if (!(source is GraphStatusInfo))
            {
                throw new ArgumentNullException("info");
            }
            info.LayoutUpdated += DeliverEvent;
        }

        protected override void StopListening(Object source)
        {
            var info = source as GraphStatusInfo;
            if (!(source is GraphStatusInfo))
            {
                throw new ArgumentNullException("info");
            }
            info.LayoutUpdated -= DeliverEvent;
        }
    }
}
