using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Torvoto.Core
{
	/// <summary>
	/// A list that also keeps the index of each item, so <see cref="IndexOf"/> needs no search
	/// (the object, type-name and string tables of <see cref="Archive"/>). Only adding is supported;
	/// for an item added twice, IndexOf gives the first index. Strings are found by value, other
	/// items by reference, so two equal but distinct objects keep their own places.
	/// </summary>
	public class SmartIndexList<T>
	{
		private readonly List<T> m_items = new List<T>();
		private readonly Dictionary<T, int> m_indexes = new Dictionary<T, int>(
			typeof( T ) == typeof( string ) || typeof( T ).IsValueType ? EqualityComparer<T>.Default : new IdentityComparer() );
		private int m_nullIndex = -1;

		public int Count
		{
			get { return m_items.Count; }
		}

		public T this[int a_index]
		{
			get { return m_items[a_index]; }
		}

		public void Add( T a_item )
		{
			if( a_item == null )
			{
				if( m_nullIndex < 0 )
					m_nullIndex = m_items.Count;
			}
			else if( !m_indexes.ContainsKey( a_item ) )
			{
				m_indexes.Add( a_item, m_items.Count );
			}

			m_items.Add( a_item );
		}

		public int IndexOf( T a_item )
		{
			if( a_item == null )
				return m_nullIndex;

			int index;
			return m_indexes.TryGetValue( a_item, out index ) ? index : -1;
		}

		private sealed class IdentityComparer : IEqualityComparer<T>
		{
			public bool Equals( T a_x, T a_y )
			{
				return ReferenceEquals( a_x, a_y );
			}

			public int GetHashCode( T a_obj )
			{
				return RuntimeHelpers.GetHashCode( a_obj );
			}
		}
	}
}
