// Stand-in for ContinuousLinq's query collections: each follows its sources' CollectionChanged and the
// properties that its expressions read from the items, and recomputes its output when they change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using ContinuousLinq.WeakEvents;

namespace ContinuousLinq
{
    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();
        public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
        public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
    }

    /// <summary>Follows collections and the watched properties of their items, and calls back on any change.</summary>
    internal sealed class SourceFollower : IDisposable
    {
        private readonly Action<object> _changed;
        private readonly PropertyPath _itemPath;
        private readonly List<IEnumerable> _sources = new List<IEnumerable>();
        private readonly Dictionary<object, PropertyPathWatcher> _items = new Dictionary<object, PropertyPathWatcher>(ReferenceComparer.Instance);
        private readonly List<PropertyPathWatcher> _captured = new List<PropertyPathWatcher>();

        /// <summary>
        /// <paramref name="changed"/> gets the item whose property changed, or null when a collection or a property
        /// that the expressions read from a captured object (such as this.IncludeError) changed.
        /// </summary>
        public SourceFollower(Action<object> changed, params LambdaExpression[] expressions)
        {
            _itemPath = PropertyPath.Of(expressions);
            _changed = changed;
            foreach (var pair in PropertyPath.OfConstants(expressions))
                _captured.Add(new PropertyPathWatcher(pair.Value, pair.Key, () => _changed(null)));
        }

        public void Follow(IEnumerable source)
        {
            if (source == null || _sources.Contains(source)) return;
            _sources.Add(source);
            var notifier = source as INotifyCollectionChanged;
            if (notifier != null)
                WeakPropertyChangedEventManager.RegisterCollection(notifier, this, (f, s, e) => f._changed(null));
        }

        public void Unfollow(IEnumerable source)
        {
            if (!_sources.Remove(source)) return;
            WeakPropertyChangedEventManager.Unregister(source, this);
        }

        /// <summary>Watches the properties of exactly <paramref name="items"/>.</summary>
        public void WatchItems(IEnumerable items)
        {
            if (_itemPath == null || _itemPath.IsEmpty) return;
            var seen = new HashSet<object>(ReferenceComparer.Instance);
            foreach (var item in items)
            {
                if (item == null || !seen.Add(item) || _items.ContainsKey(item)) continue;
                var watched = item;
                _items[item] = new PropertyPathWatcher(_itemPath, item, () => _changed(watched));
            }
            foreach (var item in _items.Keys.Where(t => !seen.Contains(t)).ToList())
            {
                _items[item].Dispose();
                _items.Remove(item);
            }
        }

        public void Dispose()
        {
            foreach (var source in _sources) WeakPropertyChangedEventManager.Unregister(source, this);
            _sources.Clear();
            foreach (var watcher in _items.Values) watcher.Dispose();
            _items.Clear();
            foreach (var watcher in _captured) watcher.Dispose();
            _captured.Clear();
        }
    }

    /// <summary>A query whose output is recomputed from its source when the source or a watched property changes.</summary>
    internal abstract class ContinuousQuery<TSource, TResult> : ReadOnlyContinuousCollection<TResult>
    {
        protected readonly IEnumerable<TSource> Source;
        protected readonly SourceFollower Follower;
        private bool _refreshing;
        private bool _again;

        protected ContinuousQuery(IEnumerable<TSource> source, params System.Linq.Expressions.LambdaExpression[] expressions)
        {
            if (source == null) throw new ArgumentNullException("source");
            Source = source;
            Follower = new SourceFollower(OnChanged, expressions);
            Follower.Follow(source);
        }

        protected abstract IList<TResult> Compute();

        protected virtual void OnItemChanged(object item) { }

        private void OnChanged(object item)
        {
            if (item != null) OnItemChanged(item);
            Refresh();
        }

        protected void Refresh()
        {
            if (_refreshing) { _again = true; return; }
            _refreshing = true;
            try
            {
                do
                {
                    _again = false;
                    var items = Source.ToList();
                    Follower.WatchItems(items);
                    Sync(Compute());
                } while (_again);
            }
            finally
            {
                _refreshing = false;
            }
        }
    }

    internal sealed class PassThroughQuery<T> : ContinuousQuery<T, T>
    {
        public PassThroughQuery(IEnumerable<T> source) : base(source) { Refresh(); }

        protected override IList<T> Compute() { return Source.ToList(); }
    }

    internal sealed class WhereQuery<T> : ContinuousQuery<T, T>
    {
        private readonly Func<T, bool> _filter;

        public WhereQuery(IEnumerable<T> source, System.Linq.Expressions.Expression<Func<T, bool>> filter) : base(source, filter)
        {
            _filter = filter.Compile();
            Refresh();
        }

        protected override IList<T> Compute() { return Source.Where(_filter).ToList(); }
    }

    internal sealed class SelectQuery<TSource, TResult> : ContinuousQuery<TSource, TResult>
    {
        private readonly Func<TSource, TResult> _selector;
        private List<KeyValuePair<TSource, TResult>> _projections = new List<KeyValuePair<TSource, TResult>>();
        private readonly HashSet<object> _stale = new HashSet<object>(ReferenceComparer.Instance);

        public SelectQuery(IEnumerable<TSource> source, System.Linq.Expressions.Expression<Func<TSource, TResult>> selector) : base(source, selector)
        {
            _selector = selector.Compile();
            Refresh();
        }

        protected override void OnItemChanged(object item) { _stale.Add(item); }

        /// <summary>Keeps the projection of each source item that is still there and unchanged; projects the rest.</summary>
        protected override IList<TResult> Compute()
        {
            var comparer = EqualityComparer<TSource>.Default;
            var old = _projections;
            var used = new bool[old.Count];
            var projections = new List<KeyValuePair<TSource, TResult>>();
            foreach (var item in Source)
            {
                var found = -1;
                if (item == null || !_stale.Contains(item))
                {
                    for (var i = 0; i < old.Count; i++)
                        if (!used[i] && comparer.Equals(old[i].Key, item)) { found = i; break; }
                }
                if (found >= 0)
                {
                    used[found] = true;
                    projections.Add(old[found]);
                }
                else
                {
                    projections.Add(new KeyValuePair<TSource, TResult>(item, _selector(item)));
                }
            }
            _stale.Clear();
            _projections = projections;
            return projections.Select(t => t.Value).ToList();
        }
    }

    internal sealed class SelectManyQuery<TSource, TResult> : ContinuousQuery<TSource, TResult>
    {
        private readonly Func<TSource, IEnumerable<TResult>> _selector;
        private readonly List<IEnumerable> _inner = new List<IEnumerable>();

        public SelectManyQuery(IEnumerable<TSource> source, System.Linq.Expressions.Expression<Func<TSource, IEnumerable<TResult>>> selector) : base(source, selector)
        {
            _selector = selector.Compile();
            Refresh();
        }

        protected override IList<TResult> Compute()
        {
            var inner = Source.Select(t => _selector(t)).Where(t => t != null).ToList();
            foreach (var old in _inner) if (!inner.Contains(old)) Follower.Unfollow(old);
            _inner.Clear();
            foreach (var collection in inner)
            {
                _inner.Add(collection);
                Follower.Follow(collection);
            }
            return inner.SelectMany(t => t).ToList();
        }
    }

    internal sealed class OrderByQuery<T, TKey> : ContinuousQuery<T, T>
    {
        private readonly Func<T, TKey> _key;
        private readonly bool _descending;

        public OrderByQuery(IEnumerable<T> source, System.Linq.Expressions.Expression<Func<T, TKey>> key, bool descending) : base(source, key)
        {
            _key = key.Compile();
            _descending = descending;
            Refresh();
        }

        protected override IList<T> Compute()
        {
            return (_descending ? Source.OrderByDescending(_key) : Source.OrderBy(_key)).ToList();
        }
    }

    internal sealed class ConcatQuery<T> : ContinuousQuery<T, T>
    {
        private readonly IEnumerable<T> _second;

        public ConcatQuery(IEnumerable<T> first, IEnumerable<T> second) : base(first)
        {
            if (second == null) throw new ArgumentNullException("second");
            _second = second;
            Follower.Follow(second);
            Refresh();
        }

        protected override IList<T> Compute() { return Source.Concat(_second).ToList(); }
    }
}
