// Stand-in for ContinuousLinq.WeakEvents.WeakPropertyChangedEventManager: the weak-event table through which
// the live queries listen to their sources, so a query that nobody holds can be collected.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ContinuousLinq.WeakEvents
{
    public static class WeakPropertyChangedEventManager
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<int, List<SourceEntry>> Entries = new Dictionary<int, List<SourceEntry>>();

        /// <summary>Listens to <paramref name="source"/>'s PropertyChanged while <paramref name="listener"/> lives.</summary>
        internal static void Register<TListener>(INotifyPropertyChanged source, TListener listener,
            Action<TListener, object, PropertyChangedEventArgs> handler) where TListener : class
        {
            Add(source, listener, (l, s, e) => handler((TListener)l, s, (PropertyChangedEventArgs)e), true);
        }

        /// <summary>Listens to <paramref name="source"/>'s CollectionChanged while <paramref name="listener"/> lives.</summary>
        internal static void RegisterCollection<TListener>(INotifyCollectionChanged source, TListener listener,
            Action<TListener, object, NotifyCollectionChangedEventArgs> handler) where TListener : class
        {
            Add(source, listener, (l, s, e) => handler((TListener)l, s, (NotifyCollectionChangedEventArgs)e), false);
        }

        /// <summary>Stops <paramref name="listener"/> listening to <paramref name="source"/>.</summary>
        internal static void Unregister(object source, object listener)
        {
            if (source == null) return;
            lock (Sync)
            {
                List<SourceEntry> list;
                if (!Entries.TryGetValue(RuntimeHelpers.GetHashCode(source), out list)) return;
                foreach (var entry in list.FindAll(t => t.Source.TryGetTarget(out var s) && ReferenceEquals(s, source)))
                {
                    entry.Listeners.RemoveAll(t => !t.Listener.TryGetTarget(out var l) || ReferenceEquals(l, listener));
                    if (entry.Listeners.Count == 0) Remove(entry);
                }
            }
        }

        /// <summary>Drops every listener of <paramref name="source"/>.</summary>
        public static void UnregisterSource(INotifyPropertyChanged source)
        {
            if (source == null) return;
            lock (Sync)
            {
                List<SourceEntry> list;
                if (!Entries.TryGetValue(RuntimeHelpers.GetHashCode(source), out list)) return;
                foreach (var entry in list.FindAll(t => t.Source.TryGetTarget(out var s) && ReferenceEquals(s, source)))
                    Remove(entry);
            }
        }

        /// <summary>Purges the entries whose source or listeners were collected.</summary>
        public static void RemoveCollectedEntries()
        {
            lock (Sync)
            {
                foreach (var list in new List<List<SourceEntry>>(Entries.Values))
                {
                    foreach (var entry in list.ToArray())
                    {
                        entry.Listeners.RemoveAll(t => !t.Listener.TryGetTarget(out _));
                        if (!entry.Source.TryGetTarget(out _) || entry.Listeners.Count == 0)
                            Remove(entry);
                    }
                }
            }
        }

        /// <summary>Number of sources in the table (for diagnostics).</summary>
        internal static int Count
        {
            get { lock (Sync) { var n = 0; foreach (var l in Entries.Values) n += l.Count; return n; } }
        }

        private static void Add(object source, object listener, Action<object, object, EventArgs> handler, bool property)
        {
            if (source == null) return;
            lock (Sync)
            {
                var entry = Find(source, property);
                if (entry == null)
                {
                    entry = new SourceEntry(source, property);
                    var key = RuntimeHelpers.GetHashCode(source);
                    List<SourceEntry> list;
                    if (!Entries.TryGetValue(key, out list)) Entries[key] = list = new List<SourceEntry>();
                    list.Add(entry);
                }
                entry.Listeners.Add(new ListenerEntry(listener, handler));
            }
        }

        private static SourceEntry Find(object source, bool property)
        {
            List<SourceEntry> list;
            if (!Entries.TryGetValue(RuntimeHelpers.GetHashCode(source), out list)) return null;
            return list.Find(t => t.Source.TryGetTarget(out var s) && ReferenceEquals(s, source) && t.IsProperty == property);
        }

        private static void Remove(SourceEntry entry)
        {
            entry.Detach();
            foreach (var pair in Entries)
            {
                if (pair.Value.Remove(entry))
                {
                    if (pair.Value.Count == 0) Entries.Remove(pair.Key);
                    return;
                }
            }
        }

        private sealed class ListenerEntry
        {
            public readonly WeakReference<object> Listener;
            public readonly Action<object, object, EventArgs> Handler;

            public ListenerEntry(object listener, Action<object, object, EventArgs> handler)
            {
                Listener = new WeakReference<object>(listener);
                Handler = handler;
            }
        }

        private sealed class SourceEntry
        {
            public readonly WeakReference<object> Source;
            public readonly bool IsProperty;
            public readonly List<ListenerEntry> Listeners = new List<ListenerEntry>();

            public SourceEntry(object source, bool property)
            {
                Source = new WeakReference<object>(source);
                IsProperty = property;
                if (property) ((INotifyPropertyChanged)source).PropertyChanged += OnEvent;
                else ((INotifyCollectionChanged)source).CollectionChanged += OnEvent;
            }

            public void Detach()
            {
                object source;
                if (!Source.TryGetTarget(out source)) return;
                if (IsProperty) ((INotifyPropertyChanged)source).PropertyChanged -= OnEvent;
                else ((INotifyCollectionChanged)source).CollectionChanged -= OnEvent;
            }

            private void OnEvent(object sender, EventArgs e)
            {
                ListenerEntry[] listeners;
                lock (Sync) listeners = Listeners.ToArray();
                foreach (var entry in listeners)
                {
                    object listener;
                    if (entry.Listener.TryGetTarget(out listener))
                        entry.Handler(listener, sender, e);
                }
            }
        }
    }
}
