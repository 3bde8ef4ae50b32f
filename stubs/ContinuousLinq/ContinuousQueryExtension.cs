// Stand-in for ContinuousLinq.ContinuousQueryExtension: the live query operators that the project calls,
// over observable collections and over other live queries.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ContinuousLinq
{
    public static class ContinuousQueryExtension
    {
        public static ReadOnlyContinuousCollection<T> Where<T>(this ObservableCollection<T> source, Expression<Func<T, bool>> filter)
        {
            return new WhereQuery<T>(source, filter);
        }

        public static ReadOnlyContinuousCollection<T> Where<T>(this ReadOnlyObservableCollection<T> source, Expression<Func<T, bool>> filter)
        {
            return new WhereQuery<T>(source, filter);
        }

        public static ReadOnlyContinuousCollection<T> Where<T>(this ReadOnlyContinuousCollection<T> source, Expression<Func<T, bool>> filter)
        {
            return new WhereQuery<T>(source, filter);
        }

        public static ReadOnlyContinuousCollection<TResult> Select<TSource, TResult>(this ObservableCollection<TSource> source, Expression<Func<TSource, TResult>> selector)
        {
            return new SelectQuery<TSource, TResult>(source, selector);
        }

        public static ReadOnlyContinuousCollection<TResult> Select<TSource, TResult>(this ReadOnlyObservableCollection<TSource> source, Expression<Func<TSource, TResult>> selector)
        {
            return new SelectQuery<TSource, TResult>(source, selector);
        }

        public static ReadOnlyContinuousCollection<TResult> Select<TSource, TResult>(this ReadOnlyContinuousCollection<TSource> source, Expression<Func<TSource, TResult>> selector)
        {
            return new SelectQuery<TSource, TResult>(source, selector);
        }

        public static ReadOnlyContinuousCollection<TResult> SelectMany<TSource, TResult>(this ObservableCollection<TSource> source, Expression<Func<TSource, IEnumerable<TResult>>> selector)
        {
            return new SelectManyQuery<TSource, TResult>(source, selector);
        }

        public static ReadOnlyContinuousCollection<TResult> SelectMany<TSource, TResult>(this ReadOnlyContinuousCollection<TSource> source, Expression<Func<TSource, IEnumerable<TResult>>> selector)
        {
            return new SelectManyQuery<TSource, TResult>(source, selector);
        }

        public static ReadOnlyContinuousCollection<T> OrderBy<T, TKey>(this ObservableCollection<T> source, Expression<Func<T, TKey>> keySelector)
        {
            return new OrderByQuery<T, TKey>(source, keySelector, false);
        }

        public static ReadOnlyContinuousCollection<T> OrderBy<T, TKey>(this ReadOnlyContinuousCollection<T> source, Expression<Func<T, TKey>> keySelector)
        {
            return new OrderByQuery<T, TKey>(source, keySelector, false);
        }

        public static ReadOnlyContinuousCollection<T> OrderBy<T, TKey>(this ReadOnlyObservableCollection<T> source, Expression<Func<T, TKey>> keySelector)
        {
            return new OrderByQuery<T, TKey>(source, keySelector, false);
        }

        public static ReadOnlyContinuousCollection<T> OrderByDescending<T, TKey>(this ObservableCollection<T> source, Expression<Func<T, TKey>> keySelector)
        {
            return new OrderByQuery<T, TKey>(source, keySelector, true);
        }

        public static ReadOnlyContinuousCollection<T> OrderByDescending<T, TKey>(this ReadOnlyContinuousCollection<T> source, Expression<Func<T, TKey>> keySelector)
        {
            return new OrderByQuery<T, TKey>(source, keySelector, true);
        }

        public static ReadOnlyContinuousCollection<T> Concat<T>(this ReadOnlyContinuousCollection<T> first, ReadOnlyContinuousCollection<T> second)
        {
            return new ConcatQuery<T>(first, second);
        }

        public static ReadOnlyContinuousCollection<T> AsReadOnly<T>(this ObservableCollection<T> source)
        {
            return new PassThroughQuery<T>(source);
        }

        public static ReadOnlyContinuousCollection<T> AsReadOnly<T>(this ReadOnlyObservableCollection<T> source)
        {
            return new PassThroughQuery<T>(source);
        }
    }
}
