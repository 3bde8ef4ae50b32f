using System.Collections.ObjectModel;

namespace Torvoto.Core
{
	/// <summary>
	/// A node of the parent/child tree that holds children (see <see cref="ParentBase"/>).
	/// </summary>
	public interface IParent : IArchivable
	{
		ReadOnlyObservableCollection<IChild> Children { get; }

		int ChildCount { get; }

		IChild ChildAt( int a_index );

		int ChildIndex( IChild a_child );

		bool ContainsChild( IChild a_child );

		void AddChild( IChild a_child );

		void InsertChild( int a_index, IChild a_child );

		void ReplaceChild( int a_index, IChild a_child );

		void ExchangeChild( int a_index1, int a_index2 );

		void MoveChild( int a_moved_index, int a_moveto_index );

		void RemoveChild( IChild a_child );

		void RemoveChildAt( int a_index );

		void ClearChildren();
	}
}
