/*
 * Bridges two static events, StateService.CurrentStateChanged and
 * LanguageService.CurrentLanguageChanged, to WPF weak-event listeners, so subscribers are held
 * only weakly and can be collected without unsubscribing. Each manager registers listeners under a
 * null source because the events it wraps are static. Each keeps one shared instance, found or
 * created through the WeakEventManager table. WPF calls StartListening when listening must begin
 * and StopListening when it can end; the managers then hook or unhook DeliverEvent, which passes
 * each raised event on to the registered IWeakEventListener objects.
 */
using System;
using FenviDor.Hmi.Project;
using FenviDor.Macro;
using System.Windows;

namespace FenviDor.Project
{
	public class CurrentStateChangedWeakEventManager : WeakEventManager
	{
		public static void AddListener(IWeakEventListener listener)
		{
			if (listener == null)
			{
				throw new ArgumentNullException("listener");
			}
			// A null source stands for the static event, so removal must also pass null or the
			// listener is not found.
			CurrentManager.ProtectedAddListener(null, listener);
		}

		public static void RemoveListener(IWeakEventListener listener)
		{
			if (listener == null)
			{
				throw new ArgumentNullException("listener");
			}
			CurrentManager.ProtectedRemoveListener(null, listener);
		}

		static CurrentStateChangedWeakEventManager CurrentManager
		{
			get
			{
				var EventManager = GetCurrentManager(typeof(CurrentStateChangedWeakEventManager)) as CurrentStateChangedWeakEventManager;
				if (EventManager == null)
				{
					EventManager = new CurrentStateChangedWeakEventManager();
					SetCurrentManager(typeof(CurrentStateChangedWeakEventManager), EventManager);
				}
				return EventManager;
			}
		}

		protected override void StartListening(object source)
		{
			StateService.CurrentStateChanged += DeliverEvent;
		}

		protected override void StopListening(object source)
		{
			StateService.CurrentStateChanged -= DeliverEvent;
		}
	}

	public class CurrentLanguageChangedEventManager : WeakEventManager
	{
		public static void AddListener(IWeakEventListener listener)
		{
			CurrentManager.ProtectedAddListener(null, listener);
		}

		public static void RemoveListener(IWeakEventListener listener)
		{
			CurrentManager.ProtectedRemoveListener(null, listener);
		}

		static CurrentLanguageChangedEventManager CurrentManager
		{
			get
			{
				var EventManager = GetCurrentManager(typeof(CurrentLanguageChangedEventManager)) as CurrentLanguageChangedEventManager;
				if (EventManager == null)
				{
					EventManager = new CurrentLanguageChangedEventManager();
					SetCurrentManager(typeof(CurrentLanguageChangedEventManager), EventManager);
				}
				return EventManager;
			}
		}

		protected override void StartListening(object source)
		{
			LanguageService.CurrentLanguageChanged += DeliverEvent;
		}

		protected override void StopListening(object source)
		{
			LanguageService.CurrentLanguageChanged -= DeliverEvent;
		}
	}
}
