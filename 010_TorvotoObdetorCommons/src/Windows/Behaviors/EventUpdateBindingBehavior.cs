/*
 * Attached properties here let an element refresh one of its bindings whenever a named event fires
 * on it. Setting SourceEvent finds that event by reflection, emits a small dynamic method matching
 * the event's delegate signature (or reuses one cached per delegate type), and subscribes it. The
 * emitted method forwards only the sender to OnSourceEventFired. That handler reads the sender's
 * Target, TargetProperty and BindingUpdateMode values only when the event fires, so those can be
 * set before or after SourceEvent, and then updates or validates the matching binding expression.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Reflection;
using System.Reflection.Emit;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>
    /// Every member is static; per-element state lives in the attached properties and shared state
    /// in the static fields below.
    /// </summary>
    public class EventUpdateBindingBehavior
    {
        /// <summary>
        /// One cache record per event delegate type, holding the emitted proxy and the delegate
        /// bound to it, reused for every element whose event has that type.
        /// </summary>
        private class TypeCacheEntry
        {
            public TypeCacheEntry(Type eventHandlerType, DynamicMethod eventHandlerProxyMethod, Delegate eventHandlerDelegate)
            {
                EventHandlerType = eventHandlerType;
                EventHandlerProxyMethod = eventHandlerProxyMethod;
                EventHandlerDelegate = eventHandlerDelegate;
            }
            public Type EventHandlerType { get; set; }
            public DynamicMethod EventHandlerProxyMethod { get; set; }
            public Delegate EventHandlerDelegate { get; set; }
        }

        /// <summary>
        /// Only changes to this value trigger subscription; the other attached properties are read
        /// when the event fires.
        /// </summary>
        public static readonly DependencyProperty SourceEventProperty = DependencyProperty.RegisterAttached("SourceEvent", typeof(string), typeof(EventUpdateBindingBehavior), new UIPropertyMetadata(null, OnSourceEventChanged));
        /// <summary>
        /// The property whose binding is refreshed, looked up on Target or, when Target is unset,
        /// on the element carrying these values.
        /// </summary>
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(DependencyProperty), typeof(EventUpdateBindingBehavior), new UIPropertyMetadata(null));
        public static readonly DependencyProperty TargetProperty = DependencyProperty.RegisterAttached("Target", typeof(FrameworkElement), typeof(EventUpdateBindingBehavior), new UIPropertyMetadata(null));
        /// <summary>
        /// Defaults to pulling the source value into the target.
        /// </summary>
        public static readonly DependencyProperty BindingUpdateModeProperty = DependencyProperty.RegisterAttached("BindingUpdateMode", typeof(BindingUpdateMode), typeof(EventUpdateBindingBehavior), new UIPropertyMetadata(BindingUpdateMode.UpdateTarget));
        public static readonly DependencyProperty EventDelegateProperty = DependencyProperty.RegisterAttached("EventDelegate", typeof(Delegate), typeof(EventUpdateBindingBehavior), new UIPropertyMetadata(null));
        private static Type thisType;
        private static MethodInfo onSourceEventFiredMethod;
        /// <summary>
        /// Keyed by event delegate type, so every event of one delegate type shares one proxy
        /// delegate; the sender argument tells the elements apart.
        /// </summary>
        private static Dictionary<Type, TypeCacheEntry> cache = new Dictionary<Type, TypeCacheEntry>();

        #region Properties
        public static string GetSourceEvent(DependencyObject obj)
        {
            return (string)obj.GetValue(SourceEventProperty);
        }

        public static void SetSourceEvent(DependencyObject obj, string value)
        {
            obj.SetValue(SourceEventProperty, value);
        }

        public static DependencyProperty GetTargetProperty(DependencyObject obj)
        {
            return (DependencyProperty)obj.GetValue(TargetPropertyProperty);
        }

        public static void SetTargetProperty(DependencyObject obj, DependencyProperty value)
        {
            obj.SetValue(TargetPropertyProperty, value);
        }

        public static FrameworkElement GetTarget(DependencyObject obj)
        {
            return (FrameworkElement)obj.GetValue(TargetProperty);
        }

        public static void SetTarget(DependencyObject obj, FrameworkElement value)
        {
            obj.SetValue(TargetProperty, value);
        }

        public static BindingUpdateMode GetBindingUpdateMode(DependencyObject obj)
        {
            return (BindingUpdateMode)obj.GetValue(BindingUpdateModeProperty);
        }

        public static void SetBindingUpdateMode(DependencyObject obj, BindingUpdateMode value)
        {
            obj.SetValue(BindingUpdateModeProperty, value);
        }

        public static Delegate GetEventDelegate(DependencyObject obj)
        {
            return (Delegate)obj.GetValue(EventDelegateProperty);
        }

        public static void SetEventDelegate(DependencyObject obj, Delegate value)
        {
            obj.SetValue(EventDelegateProperty, value);
        }
        #endregion

        #region Method Fuctions

        static EventUpdateBindingBehavior()
        {
            thisType = typeof(EventUpdateBindingBehavior);
            // Resolved once so each emitted proxy can emit a direct call to the private handler.
            onSourceEventFiredMethod = thisType.GetMethod("OnSourceEventFired", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.InvokeMethod);
        }

        private static DynamicMethod CreateEventHandlerProxy(Type eventHandlerType)
        {

            // The delegate's Invoke method carries the event's exact signature, e.g. (object
            // sender, RoutedEventArgs e) for RoutedEventHandler, which becomes the proxy's
            // parameter list.
            var paramList = eventHandlerType.GetMethod("Invoke").GetParameters();
            var paramTypes = new Type[paramList.Length];
            for (var i = 0; i < paramList.Length; i++)
            {
                paramTypes[i] = paramList[i].ParameterType;
            }
            // A null return type makes the method void; giving it this type as owner lets its IL
            // call the private OnSourceEventFired.
            var dm = new DynamicMethod("OnSourceEventFired", null, paramTypes, thisType);
            var il = dm.GetILGenerator();

            // load the sender passed to the event
            il.Emit(OpCodes.Ldarg_0);
            // The proxy forwards only the sender, so the event's delegate must take at least one
            // parameter, the sender first.
            il.Emit(OpCodes.Ldnull);
            // The target method's second parameter is unused, so null is passed whatever the
            // event's args type.
            il.Emit(OpCodes.Call, onSourceEventFiredMethod);

            il.Emit(OpCodes.Ret);

            return dm;
        }

        private static void HookEvent(DependencyObject d, string eventName)
        {
            // Public instance event found by name on the runtime type; if no such event exists,
            // eventInfo is null and the next line throws NullReferenceException.
            var eventInfo = d.GetType().GetEvent(eventName);
            Type eventHandlerType = eventInfo.EventHandlerType;

            TypeCacheEntry cacheEntry = null;
            cache.TryGetValue(eventHandlerType, out cacheEntry);
            // The first element using a given delegate type builds and caches the proxy, and later
            // elements reuse it.
            if (cacheEntry == null)
            {
                var eventHandlerProxyMethod = CreateEventHandlerProxy(eventHandlerType);
                // Binding succeeds because the proxy's parameters were copied from this delegate
                // type's Invoke signature.
                Delegate eventHandlerDelegate = eventHandlerProxyMethod.CreateDelegate(eventHandlerType);
                cacheEntry = new TypeCacheEntry(eventHandlerType, eventHandlerProxyMethod, eventHandlerDelegate);

                cache.Add(eventHandlerType, cacheEntry);
            }

            // The shared delegate captures nothing element-specific, so the same instance can be
            // added to any element's event.
            eventInfo.AddEventHandler(d, cacheEntry.EventHandlerDelegate);
        }

        private static void UnhookEvent(DependencyObject d)
        {
        }

        public static void OnSourceEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A cleared property arrives as a null new value and takes the unhook path, while any
            // string hooks that event.
            var eventName = e.NewValue as string;
            if (eventName != null)
                HookEvent(d, eventName);
            else
                UnhookEvent(d);
        }

        /// <summary>
        /// Called from the emitted proxies; it works entirely from the sender's attached values as
        /// they are at firing time.
        /// </summary>
        private static void OnSourceEventFired(object sender, ToolTipEventArgs e)
        {
            var senderDO = sender as DependencyObject;
            if (senderDO == null)
                return;

            // An explicit Target wins; e.g. a Button with no Target refreshes its own binding,
            // while one whose Target is a TextBox refreshes the TextBox's.
            var element = GetTarget(senderDO) ?? senderDO as FrameworkElement;
            var prop = GetTargetProperty(senderDO);
            if (element == null || prop == null)
                return;

            // With no binding on that property there is nothing to refresh, so the event is
            // ignored.
            BindingExpression expr = element.GetBindingExpression(prop);
            if (expr == null)
                return;
            // A mode value not matched by any case below does nothing.
            switch (GetBindingUpdateMode(senderDO))
            {
                case BindingUpdateMode.UpdateTarget:
                    expr.UpdateTarget();
                    break;
                case BindingUpdateMode.UpdateSource:
                    expr.UpdateSource();
                    break;
                case BindingUpdateMode.ValidateWithoutUpdate:
                    expr.ValidateWithoutUpdate();
                    break;
            }
        }
        #endregion
    }
}
