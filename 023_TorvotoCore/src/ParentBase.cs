/*
 * Keeps an ordered list of child nodes for a node that is itself a child, and keeps each child's
 * attach and detach notifications and its Parent link in step with that list. Public methods
 * change the protected observable list. Its CollectionChanged handler calls OnDetached on removed
 * items and OnAttached on added items, and the methods then set or clear the child's Parent. Two
 * flags are raised while a Parent is written, so add-type calls return early while a parent is
 * being set and remove-type calls return early while it is being cleared. Callers read through a
 * read-only wrapper, and Serialize stores a version byte and the list after the base data.
 */
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.CodeDom;
using System.CodeDom.Compiler;

using Torvoto;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;

namespace Torvoto.Core
{
	///*============================================================
	/// Parent を実装する基本クラスです。
	///============================================================*/
	public class ParentBase : ChildBase, IParent
	{
		#region メンバー変数 - Variables
		/// <summary>
		/// Set only inside ClearChildParent while a child's Parent is being set to null. While it
		/// is true, RemoveChild and RemoveChildAt return at once, so a removal call that re-enters
		/// from that write does nothing.
		/// </summary>
		bool m_isComputingParent;
		/// <summary>
		/// Set only inside SetChildParent while a child's Parent is being set to this. While it is
		/// true, AddChild, InsertChild and ReplaceChild return at once.
		/// </summary>
		bool m_isComputingChild;

		/// <summary>
		/// Derived classes can change this list directly. The change handler still calls OnAttached
		/// and OnDetached, but the Parent link is then not set or cleared.
		/// </summary>
		protected RangeObservableCollection<IChild> _children;
		protected ReadOnlyRangeObservableCollection<IChild> _readOnlyChildren;
		#endregion



		#region プロパティ - Properties

		/// <summary>
		/// Callers get a read-only view built over _children, so outside code can change the list
		/// only through the methods below.
		/// </summary>
		public virtual ReadOnlyObservableCollection<IChild> Children
		{
			get { return _readOnlyChildren; }
		}


		public virtual int ChildCount
		{
			get { return _readOnlyChildren.Count; }
		}
		#endregion





		#region イベント - Events

		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		private void OnChildrenChanged( Object o, NotifyCollectionChangedEventArgs t )
		{
			// Old items are detached before new ones are attached, so a Replace from ExchangeChild
			// detaches and reattaches a node that stays in the list. A Move changes no links.
			// Any action other than Add, Remove, Replace or Move throws.
			switch( t.Action )
			{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
					if( t.OldItems != null )
					{
						foreach( var child in t.OldItems )
						{
							((IChild)child).OnDetached( this );
						}
					}

					if( t.NewItems != null )
					{
						foreach( var child in t.NewItems )
						{
							((IChild)child).OnAttached( this );
						}
					}
					break;


				case NotifyCollectionChangedAction.Move:
					break;


				default:
					throw new NotSupportedException();
			}
		}
		#endregion



		#region メソッド - Methods

		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual IChild ChildAt( int a_index )
		{
			// An index outside 0 to ChildCount - 1 gives null rather than an exception.
			if( IndexIsInRange( a_index ) == false )
				return null;

			return _children[a_index];
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual int ChildIndex( IChild a_child )
		{
			if( a_child == null )
				return -1;

			return _children.IndexOf( a_child );
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual bool ContainsChild( IChild a_child )
		{
			if( a_child == null )
				return false;

			return _children.Contains( a_child );
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void AddChild( IChild a_child )
		{
			if( m_isComputingChild )
				return;

			if( a_child == null )
			{
				return;
			}

			if( a_child == this )
			{
				throw new InvalidOperationException( ICSharpCode.Core.StringParser.Parse( "${res:Torvoto.Core.Interfaces.CanNotSetSelfAsParent}" ) );
			}
			// A child already in the list is not added twice, but its Parent is still set to this.
			if( false == _children.Contains( a_child ) )
			{
				_children.Add( a_child );
			}

			SetChildParent( a_child );
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void InsertChild( int a_index, IChild a_child )
		{
			if( m_isComputingChild )
				return;

			if( a_child == null )
			{
				return;
			}

			// Unlike IndexIsInRange, this check accepts ChildCount, so inserting at that index
			// appends.
			if( IndexIsRangeToInsert( a_index ) == false )
				throw new ArgumentOutOfRangeException( "a_index" );

			if( a_child == this )
			{
				throw new InvalidOperationException( ICSharpCode.Core.StringParser.Parse( "${res:Torvoto.Core.Interfaces.CanNotSetSelfAsParent}" ) );
			}

			int oldIndex = _children.IndexOf( a_child );

			// A child already present is moved, which raises a Move event and so causes no attach
			// or detach. Only a new child is inserted and attached.
			if( _children.Contains( a_child ) )
			{
				if( a_index == oldIndex )
				{
					SetChildParent( a_child );
					return;
				}
				_children.Move( oldIndex, a_index );
			}
			else
			{
				_children.Insert( a_index, a_child );
			}

			SetChildParent( a_child );
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void ReplaceChild( int a_index, IChild a_child )
		{
			if( m_isComputingChild )
				return;

			if( a_child == null )
			{
				return;
			}

			if( IndexIsInRange( a_index ) == false )
				throw new ArgumentOutOfRangeException( "a_index" );

			if( a_child == this )
			{
				throw new InvalidOperationException( ICSharpCode.Core.StringParser.Parse( "${res:Torvoto.Core.Interfaces.CanNotSetSelfAsParent}" ) );
			}

			// The removal clears the old child's Parent before the new child goes in. If a_child
			// is already elsewhere in the list, it is moved and not copied: with [A, B, C],
			// ReplaceChild(0, C) removes A to give [B, C], then moves C to give [C, B].
			RemoveChildAt( a_index );
			InsertChild( a_index, a_child );
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void ExchangeChild( int a_index1, int a_index2 )
		{
			// There is no index check, so the collection indexer throws on a bad index. Each
			// assignment raises a Replace, and Parent is not touched because both children stay in
			// this list.
			IChild child = _children[a_index1];
			_children[a_index1] = _children[a_index2];
			_children[a_index2] = child;
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void MoveChild( int a_moved_index, int a_moveto_index )
		{
			if( a_moved_index == a_moveto_index )
			{
				return;
			}

			if( IndexIsInRange( a_moved_index ) == false )
				return;

			if( IndexIsInRange( a_moveto_index ) == false )
				return;

			// RemoveAt and Insert raise Remove and Add rather than Move, so the child is detached
			// and then attached again. With [A, B, C], MoveChild(0, 2) gives [B, C] and then [B,
			// C, A].
			IChild child = _children[a_moved_index];
			_children.RemoveAt( a_moved_index );
			_children.Insert( a_moveto_index, child );
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void RemoveChild( IChild a_child )
		{
			if( m_isComputingParent )
				return;

			if( a_child == null )
				return;

			// Parent is cleared only if the child was actually in the list.
			if( _children.Remove( a_child ) )
			{
				ClearChildParent( a_child );
			}
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void RemoveChildAt( int a_index )
		{
			if( m_isComputingParent )
				return;

			// The child leaves the list before its Parent is cleared. A bad index throws from the
			// indexer before anything changes.
			IChild child = _children[a_index];
			_children.RemoveAt( a_index );
			ClearChildParent( child );
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public virtual void ClearChildren()
		{
			// The count is fixed before the loop and index 0 is removed each time, so every child
			// is removed and has its Parent cleared, in list order.
			for( int i = 0, n = _children.Count; i < n; ++i )
			{
				RemoveChildAt( 0 );
			}
		}
		#endregion




		#region ArchivableBase methods

		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		public override void Serialize( Archive ar )
		{
			base.Serialize( ar );

			// The version byte sits between the base data and the children, so writing and reading
			// must keep this order.
			byte version = 1;
			if( ar.IsWrite )
			{
				ar.Write( version );
			}
			else
			{
				version = ar.ReadByte();
			}

			_children.Serialize<IChild>( ar, true );
		}
		#endregion



		#region Helper methods

		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		private bool IndexIsInRange( int a_index )
		{
			return (a_index >= 0) && (a_index < ChildCount);
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		private bool IndexIsRangeToInsert( int a_index )
		{
			return (a_index >= 0) && (a_index <= ChildCount);
		}





		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		private void SetChildParent( IChild a_child )
		{
			// When Parent is already this, the write is skipped, so the flag is not raised and no
			// re-entry happens.
			if( a_child.Parent != this )
			{
				m_isComputingChild = true;

				a_child.Parent = this;

				m_isComputingChild = false;
			}
		}


		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		private void ClearChildParent( IChild a_child )
		{
			// Parent is cleared only if it still points here, so a child that already has another
			// parent keeps it.
			if( a_child.Parent == this )
			{
				m_isComputingParent = true;

				a_child.Parent = null;

				m_isComputingParent = false;
			}
		}
		#endregion



		#region Constructors and Destructors
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
		static ParentBase()
		{
		}

		public ParentBase()
		{
			_children = new RangeObservableCollection<IChild>();
			_readOnlyChildren = new ReadOnlyRangeObservableCollection<IChild>( _children );
			// Because the handler is subscribed here, every list change after construction goes
			// through OnChildrenChanged, including direct changes by derived classes.
			_children.CollectionChanged += OnChildrenChanged;
		}
		#endregion
	}
}
