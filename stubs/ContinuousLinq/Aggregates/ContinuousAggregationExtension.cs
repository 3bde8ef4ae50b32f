// Stand-in for ContinuousLinq.Aggregates.ContinuousAggregationExtension: the live aggregates that the project
// calls (count, maximum, first match), each optionally reporting every new value to a callback.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace ContinuousLinq.Aggregates
{
    public static class ContinuousAggregationExtension
    {
        public static ContinuousValue<int> ContinuousCount<T>(this ReadOnlyContinuousCollection<T> input)
        {
            return new ContinuousAggregate<T, int>(input, t => t.Count(), null);
        }

        public static ContinuousValue<int> ContinuousCount<T>(this ReadOnlyContinuousCollection<T> input, Action<int> afterEffect)
        {
            return new ContinuousAggregate<T, int>(input, t => t.Count(), afterEffect);
        }

        public static ContinuousValue<int> ContinuousCount<T>(this ObservableCollection<T> input)
        {
            return new ContinuousAggregate<T, int>(input, t => t.Count(), null);
        }

        public static ContinuousValue<double> ContinuousMax<T>(this ReadOnlyContinuousCollection<T> input, Expression<Func<T, double>> selector, Action<double> afterEffect)
        {
            var select = selector.Compile();
            return new ContinuousAggregate<T, double>(input, t => t.Any() ? t.Max(select) : 0d, afterEffect, selector);
        }

        public static ContinuousValue<T> ContinuousFirstOrDefault<T>(this ObservableCollection<T> input)
        {
            return new ContinuousAggregate<T, T>(input, t => t.FirstOrDefault(), null);
        }

        public static ContinuousValue<T> ContinuousFirstOrDefault<T>(this ReadOnlyContinuousCollection<T> input, Expression<Func<T, bool>> predicate)
        {
            return ContinuousFirstOrDefault(input, predicate, null);
        }

        public static ContinuousValue<T> ContinuousFirstOrDefault<T>(this ReadOnlyContinuousCollection<T> input, Expression<Func<T, bool>> predicate, Action<T> afterEffect)
        {
            var match = predicate.Compile();
            return new ContinuousAggregate<T, T>(input, t => t.FirstOrDefault(match), afterEffect, predicate);
        }
    }
}
