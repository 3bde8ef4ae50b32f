/*
 * Declares items that pair an int Key with a Value, and a list of them. Besides positional IList
 * access, the list adds, inserts, removes and finds items by key and merges items from another
 * sequence.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Model
{
    public interface ILocalizedItem<P, T>
    {
        int Key { get; set; }
        T Value { get; set; }
    }

    public interface ILocalizedList<P, E>
        : IList<ILocalizedItem<P, E>>
    {
        ILocalizedItem<P, E> Add(int key, E value);
        ILocalizedItem<P, E> Insert(int index, int key, E value);
        ILocalizedItem<P, E> Remove(int key);
        ILocalizedItem<P, E> GetItemByKey(int key);
        Boolean ContainsKey(int key);
        void MergeFrom(IEnumerable<ILocalizedItem<P, E>> src);
    }
}
