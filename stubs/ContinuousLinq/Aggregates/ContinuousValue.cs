// Stand-in for ContinuousLinq.Aggregates.ContinuousValue<T>: a value computed from a collection that is
// recomputed, and announced through PropertyChanged("CurrentValue"), whenever the collection changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ContinuousLinq.Aggregates
{
    public abstract class ContinuousValue<T> : INotifyPropertyChanged
    {
        private T _currentValue;

        internal ContinuousValue() { }

        public event PropertyChangedEventHandler PropertyChanged;

        public T CurrentValue
        {
            get { return _currentValue; }
            protected set
            {
                if (EqualityComparer<T>.Default.Equals(value, _currentValue)) return;
                _currentValue = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs("CurrentValue"));
            }
        }
    }

    /// <summary>A value of a source collection that follows the source and the item properties read by its expressions.</summary>
    internal sealed class ContinuousAggregate<TSource, T> : ContinuousValue<T>
    {
        private readonly IEnumerable<TSource> _source;
        private readonly Func<IEnumerable<TSource>, T> _compute;
        private readonly Action<T> _afterChanged;
        private readonly SourceFollower _follower;
        private bool _first = true;

        public ContinuousAggregate(IEnumerable<TSource> source, Func<IEnumerable<TSource>, T> compute, Action<T> afterChanged, params LambdaExpression[] expressions)
        {
            if (source == null) throw new ArgumentNullException("source");
            _source = source;
            _compute = compute;
            _afterChanged = afterChanged;
            _follower = new SourceFollower(item => Refresh(), expressions);
            _follower.Follow(source);
            Refresh();
        }

        private void Refresh()
        {
            var items = _source.ToList();
            _follower.WatchItems(items);
            var value = _compute(items);
            var changed = _first || !EqualityComparer<T>.Default.Equals(value, CurrentValue);
            _first = false;
            CurrentValue = value;
            if (changed && _afterChanged != null) _afterChanged(value);
        }
    }
}
