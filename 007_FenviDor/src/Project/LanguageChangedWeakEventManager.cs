/*
 * Relays the static LanguageService.LanguageChanged event to listeners through WPF's weak event
 * pattern, so a subscriber that never unsubscribes can still be garbage collected. Listeners
 * register through the static AddListener and RemoveListener, which pass a null source because the
 * event is static. WPF calls StartListening when the first listener arrives, which hooks
 * DeliverEvent to the service event, and calls StopListening once none remain. DeliverEvent then
 * calls ReceiveWeakEvent on every live listener. LanguageChangedEventArgs carries the list of
 * languages with a change.
 */
using Torvoto.Core;
using FenviDor.Project;
using System;
using System.Windows;

namespace FenviDor.Project
{
    public class LanguageChangedEventArgs : EventArgs
    {
        public System.Collections.Generic.IEnumerable<HMI.LanguageInfo> Languages { get; private set; }

        public LanguageChangedEventArgs(System.Collections.Generic.IEnumerable<HMI.LanguageInfo> languages)
        {
            Languages = languages;
        }
    }

    public sealed class LanguageChangedWeakEventManager : WeakEventManager
    {
        /// <summary>
        /// Add a listener.
        /// </summary>
        /// <param name="listener"></param>
        [Service("LanguageChangedWeakEventManager.AddListener")]
        public static void AddListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(null, listener);
        }

        /// <summary>
        /// Remove a listener.
        /// </summary>
        /// <param name="listener"></param>
        [Service("LanguageChangedWeakEventManager.RemoveListener")]
        public static void RemoveListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(null, listener);
        }

        private static LanguageChangedWeakEventManager CurrentManager
        {
            get
            {
                // Looks up the manager registered for this type and creates and registers one on
                // first use, so every add and remove shares one instance and one subscription.
                LanguageChangedWeakEventManager manager =
                    GetCurrentManager(typeof (LanguageChangedWeakEventManager)) as LanguageChangedWeakEventManager;
                if (manager == null)
                {
                    manager = new LanguageChangedWeakEventManager();
                    SetCurrentManager(typeof (LanguageChangedWeakEventManager), manager);
                }

                return manager;
            }
        }

        protected override void StartListening(object source)
        {
            LanguageService.LanguageChanged += DeliverEvent;
        }

        protected override void StopListening(object source)
        {
            LanguageService.LanguageChanged -= DeliverEvent;
        }
    }
}
