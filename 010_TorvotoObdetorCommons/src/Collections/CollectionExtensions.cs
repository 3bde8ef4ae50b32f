/*
 * Static extension methods over sequences, lists and dictionaries: string joins and indexed dumps,
 * loops that skip nulls or items of the wrong type, bulk and unique adds, inserts and removals,
 * conversions and an array copy. Several overloads delegate to a more general one, and the Safely
 * methods wrap the generic ones and turn any exception into an empty string or null. Duplicate
 * checks rely on each collection's own Contains, and one removal restarts its enumeration on
 * InvalidOperationException so it can work over a view of the collection it changes.
 */
namespace Torvoto.Obdetor.Commons.Collections
{
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text;

#region ReSharper

// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable CheckNamespace
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable SwitchStatementMissingSomeCases
// ReSharper disable RedundantOverridenMember
// ReSharper disable RedundantOverridablePropertyDeclaration
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantThisQualifier
// ReSharper disable CheckNamespace

#endregion

#endregion

public static class CollectionExtensions
{
	/// <summary>
	/// A call written as src.ToString() binds to object.ToString, because instance methods win over
	/// extensions, so this is reached only by a static call. Output is indexed pairs, e.g. a, b
	/// gives {0:a}{1:b}.
	/// </summary>
	public static string ToString(this IEnumerable src)
	{
		var sb = new StringBuilder();
		int n = 0;
		foreach (object o in src)
		{
			sb.AppendFormat("{{{0}:{1}}}", n, o);
			n++;
		}
		return sb.ToString();
	}

	public static string ToString(this IEnumerable src, string separator)
	{
		return ToString(
			src,
			x => x.ToString(),
			separator);
	}

	public static string ToString(this IEnumerable src, Func<object, string> tostr, string separator)
	{
		// Null or empty input gives null, not an empty string. IsNullOrEmpty uses its own
		// enumerator, so the one opened below starts from the first item again.
		if (src.IsNullOrEmpty())
		{
			return null;
		}
		var sb = new StringBuilder();
		var e = src.GetEnumerator();
		e.MoveNext();
		sb.AppendFormat("{0}", tostr(e.Current));
		// The separator goes before each item after the first: 1, 2, 3 with ", " gives "1, 2, 3".
		while (e.MoveNext())
		{
			sb.AppendFormat("{0}{1}", separator, tostr(e.Current));
		}
		return sb.ToString();
	}

	/// <summary>
	/// For a string sequence, overload resolution prefers this non-generic form over the generic
	/// one taking a separator. It returns null on null or empty input and enumerates src twice, via
	/// First and Skip.
	/// </summary>
	public static string ToString(this IEnumerable<string> src, string separator)
	{
		if (src.IsNullOrEmpty())
		{
			return null;
		}
		var sb = new StringBuilder();
		sb.AppendFormat("{0}", src.First());
		foreach (string each in src.Skip(1))
		{
			sb.AppendFormat("{0}{1}", separator, each);
		}
		return sb.ToString();
	}

	public static string ToString<T>(this IEnumerable<T> src, Func<T, string> tostr)
	{
		// Null gives null; an empty sequence gives an empty string.
		if (src == null)
			return null;

		var sb = new StringBuilder();
		int n = 0;
		foreach (T each in src)
		{
			sb.AppendFormat("{{{0}:{1}}}", n++, tostr(each));
		}
		return sb.ToString();
	}

	public static string ToString<T>(this IEnumerable<T> src, string separator)
	{
		return ToString<T>(src, x => ObjectExtensions.ToStringOrDefault(x), separator);
	}

	public static string ToString<T>(this IEnumerable<T> src)
	{
		return ToString<T>(src, x => ObjectExtensions.ToStringOrDefault(x));
	}

	public static string ToString<T>(this IEnumerable<T> src, Func<T, string> tostr, string separator)
	{
		if (src == null)
			return null;

		T t;
		try
		{
			// First throws InvalidOperationException on an empty sequence; the catch turns that,
			// or any other failure of First, into an empty string, unlike the untyped join, which
			// returns null.
			t = src.First();
		}
		catch
		{
			return string.Empty;
		}
		var sb = new StringBuilder();
		sb.AppendFormat("{0}", tostr(t));
        
		foreach (T p in src.Skip(1))
		{
			// The format arguments are swapped so the separator still comes before the item: 1, 2
			// with "-" gives "1-2".
			sb.AppendFormat("{1}{0}", tostr(p), separator);
		}
        
		return sb.ToString();
	}

	public static string ToString(this IDictionary src)
	{
		if (src == null)
			return null;

		var sb = new StringBuilder();
		// Pairs are written back to back with no separator, e.g. {a:1}{b:2}; an empty dictionary
		// gives an empty string.
		foreach (object k in src.Keys)
		{
			sb.AppendFormat("{{{0}:{1}}}", k, ObjectExtensions.ToStringOrDefault(src[k]));
		}
		return sb.ToString();
	}

	public static string ToString<TK, TV>(this IDictionary<TK, TV> src)
	{
		if (src == null)
			return null;

		var sb = new StringBuilder();
		foreach (TK k in src.Keys)
		{
			sb.AppendFormat("{{{0}:{1}}}", ObjectExtensions.ToStringOrDefault(k), ObjectExtensions.ToStringOrDefault(src[k]));
		}
		return sb.ToString();
	}

	public static void NullSafelyForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		if (items == null)
			return;

		// Null elements are skipped only for reference types; Nullable<T> counts as a value type
		// here, so null nullable values still reach action.
		if (typeof(T).IsValueType)
		{
			foreach (T each in items)
				action(each);
		}
		else
		{
			foreach (T each in items)
				if (each != null)
					action(each);
		}
	}

	/// <summary>
	/// Consumes the enumerator from its current position without resetting it, so it is at its end
	/// afterwards.
	/// </summary>
	public static void NullSafelyForEach<T>(this IEnumerator<T> collection, Action<T> action)
	{
		if (collection == null)
			return;

		if (typeof(T).IsValueType)
		{
			while (collection.MoveNext())
				action(collection.Current);
		}
		else
		{
			while (collection.MoveNext())
				if (collection.Current != null)
					action(collection.Current);
		}
	}

	public static void NullSafelyForEach<T>(this IEnumerable items, Action<T> action)
	{
		if (items == null)
			return;

		if (typeof(T).IsValueType)
		{
			foreach (object each in items)
			{
				// Elements not of type T, including null, are skipped.
				if (each is T)
				{
					action((T)each);
				}
			}
		}
		else
		{
			foreach (object each in items)
			{
				if (each is T && each != null)
				{
					action((T)each);
				}
			}
		}
	}

	public static void ForEach<T>(this IEnumerable items, Action<T> action)
	{
		if (typeof(T).IsValueType)
		{
			foreach (object each in items)
			{
				if (each is T)
				{
					action((T)each);
				}
			}
		}
		else
		{
			foreach (object each in items)
			{
				if (each is T && each != null)
				{
					action((T)each);
				}
			}
		}
	}

	public static void RemoveAll<T>(this ICollection<T> src, IEnumerable<T> itemsToRemove)
	{
		// When itemsToRemove is a lazy view over src, as the predicate overload passes, removing
		// an item changes src and the next MoveNext can throw InvalidOperationException; the loop
		// then starts a fresh enumeration. E.g. src 1,2,3,4 with an even filter: 2 is removed,
		// MoveNext throws, the retry removes 4, and the last pass finds nothing and ends.
		bool retry = true;
		while (retry)
		{
			retry = false;
			var e = itemsToRemove.GetEnumerator();
			while (true)
			{
				try
				{
					if (!e.MoveNext())
						break;
				}
				catch (InvalidOperationException)
				{
					retry = true;
					break;
				}
				src.Remove(e.Current);
			}
		}
	}

	public static void RemoveAll<T>(this ICollection<T> src, Func<T, bool> pred)
	{
		src.RemoveAll(src.Where(pred));
	}

	public static int RemoveAll<T>(this IList<T> src, Predicate<T> pred)
	{
		int count = 0;

		// i is not advanced after a removal, since the next item shifts into slot i. On a List<T>,
		// the list's own RemoveAll(Predicate) is picked instead of this extension.
		for (int i = 0; i < src.Count;)
		{
			var item = src[i];
			if (pred(item))
			{
				src.Remove(item);
				count++;
			}
			else
			{
				i++;
			}
		}

		return count;
	}

	public static List<TResult> SafelyConvertTo<TResult>(this IList<object> src)
	{
		var result = new List<TResult>();
		foreach (var each in src)
		{
			result.Add(TypeUtilities.SafelyConvert<TResult>(each));
		}
		return result;
	}

	/// <summary>
	/// Lazy: each conversion runs only when the result is enumerated, unlike the list form, which
	/// converts everything at once.
	/// </summary>
	public static IEnumerable<TResult> SafelyConvertTo<TResult>(this IEnumerable<object> src)
	{
		foreach (var each in src)
		{
			yield return TypeUtilities.SafelyConvert<TResult>(each);
		}
	}

	public static string SafelyToString<T>(this IEnumerable<T> src, string separator)
	{
		// Any exception gives an empty string here, while the other two Safely overloads return
		// null.
		try
		{
			return ToString<T>(src, separator);
		}
		catch
		{
			return string.Empty;
		}
	}

	public static string SafelyToString<T>(this IEnumerable<T> src)
	{
		try
		{
			return ToString<T>(src);
		}
		catch
		{
			return null;
		}
	}

	public static string SafelyToString<T>(this IEnumerable<T> src, Func<T, string> tostr, string separator)
	{
		try
		{
			return ToString<T>(src, tostr, separator);
		}
		catch
		{
			return null;
		}
	}

	public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (T each in items)
			action(each);
	}

	public static void ForEach<T>(this IEnumerator<T> collection, Action<T> action)
	{
		while (collection.MoveNext())
			action(collection.Current);
	}

	public static void ForEach(this IEnumerable items, Action<object> action)
	{
		foreach (object each in items)
			action(each);
	}

	/// <summary>
	/// Moves a fresh enumerator one step: true for null input, a null enumerator or a sequence with
	/// no first item.
	/// </summary>
	public static bool IsNullOrEmpty(this IEnumerable ienum)
	{
		if (ienum == null)
			return true;

		var e = ienum.GetEnumerator();
		return e == null || !e.MoveNext();
	}

	#region Extra methods

	public static ICollection<T> AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
	{
		if (items == null)
			return collection;

		// A List<T> gets its own AddRange; other collections get one Add per item. Null items
		// leave the collection unchanged, and the collection is returned for chaining.
		var l = collection as List<T>;
		if (l != null)
		{
			l.AddRange(items);
			return collection;
		}

		foreach (T each in items)
			collection.Add(each);

		return collection;
	}

	public static ICollection<T> RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
	{
		if (items == null)
			return collection;

		foreach (T each in items)
			collection.Remove(each);

		return collection;
	}

	public static ObservableCollection<T> ToObservableCollection<T>(this List<T> source)
	{
		return new ObservableCollection<T>(source);
	}

	public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
	{
		return new ObservableCollection<T>(source);
	}

	public static bool InsertUnqiue<T>(this IList<T> list, int index, T item)
	{
		// Equality is whatever the list's Contains uses; the item is inserted only when absent.
		if (!list.Contains(item))
		{
			list.Insert(index, item);
			return true;
		}
		return false;
	}

	public static int InsertRangeUnique<T>(this IList<T> list, int startIndex, IEnumerable<T> items)
	{
		// i moves only after a real insert, so new items stay contiguous in input order. E.g. list
		// a,b, start 1, items c,a,d: c goes to 1, a is skipped, d goes to 2, giving a,c,d,b and a
		// result of 2.
		int i = startIndex;
		
		foreach (var each in items)
		{
			if (list.InsertUnqiue(i, each))
				i++;
		}

		return i - startIndex;
	}

	public static int IndexOf<T>(this IList<T> list, Func<T, bool> comparison)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (comparison(list[i]))
				return i;
		}
		return -1;
	}

	public static bool AddUnique<T>(this ICollection<T> collection, T value)
	{
		if (!collection.Contains(value))
		{
			collection.Add(value);
			return true;
		}
		return false;
	}

	public static int AddRangeUnique<T>(this ICollection<T> collection, IEnumerable<T> values)
	{
		int count = 0;
		// A value repeated within values is added once, since Contains finds the first copy.
		foreach (var each in values)
		{
			if (collection.AddUnique(each))
				count++;
		}
		return count;
	}

	#endregion

	#region Linq Extensions

	/// <summary>
	/// Copies the elements of a <see cref="System.Collections.Generic.IEnumerable{T}"/> to an <see cref="Array"/>, starting at a particular <see cref="Array"/> index.
	/// </summary>
	/// <typeparam name="T">The type of the collection.</typeparam>
	/// <param name="source">The 'this' for extention method.</param>
	/// <param name="destination">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="System.Collections.Generic.IEnumerable{T}"/>. The <see cref="Array"/> must have zero-based indexing.</param>
	/// <param name="index">The zero-based index in <paramref name="destination" /> at which copying begins.</param>
	public static void CopyTo<T>(this IEnumerable<T> source, T[] destination, int index)
	{
		// index may equal the array length only when source is empty.
		if (index < 0 || index > destination.Length)
		{
			throw new ArgumentOutOfRangeException("index", "Number must be either non-negative and less than or equal to Int32.MaxValue or -1.");
		}

		// source is enumerated twice, once by Count and once for copying. E.g. length 5, index 3
		// and three items: 2 < 3, so ArgumentException.
		if ((destination.Length - index) < source.Count())
		{
			throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.", "index");
		}

		foreach (T item in source)
		{
			destination[index++] = item;
		}
	}

	#endregion
}

#region ReSharper disable

// ReSharper restore PartialTypeWithSinglePart
// ReSharper restore PartialMethodWithSinglePart
// ReSharper restore CheckNamespace
// ReSharper restore ArrangeTypeMemberModifiers
// ReSharper restore SwitchStatementMissingSomeCases
// ReSharper restore RedundantOverridenMember
// ReSharper restore RedundantOverridablePropertyDeclaration
// ReSharper restore RedundantNameQualifier
// ReSharper restore RedundantThisQualifier
// ReSharper restore CheckNamespace

#endregion
}
