/*
 * Keeps an ordered list of children along with each child's back-link to this object. Public
 * methods check their input and edit _children. After an add, insert or replace, the child's
 * Parent is set to this through attachChild, and after a removal it is cleared through
 * detachChild. Each assignment runs under a flag that makes re-entrant calls return early.
 * Collection change events drive OnDetached and OnAttached, and Serialize handles the children
 * after the base data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using Archive = Torvoto.Obdetor.Commons.Archive;

namespace Torvoto.Core
{
	/// <summary>
	/// parent clsss
	/// </summary>
	public class ParentBase : ChildBase, IParent
	{
		#region methods
		/// <summary>
		/// For Add, Remove and Replace events, every removed item gets OnDetached(this) before any
		/// added item gets OnAttached(this), so in a Replace the outgoing child is detached first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void On_childrenChanged(object o, NotifyCollectionChangedEventArgs t)
		{
			#region action
			// Reset is rejected; a Move on _children (from InsertChild, or a re-add of an existing
			// child) changes no links.
			switch (t.Action)
			{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				break;

				case NotifyCollectionChangedAction.Move:
				return;

				default:
				throw new NotSupportedException();
			}
			#endregion

			#region oldItem
			if (t.OldItems != null)
			{
				foreach (IChild child in t.OldItems)
				{
					child.OnDetached(this);
				}
			}
			#endregion

			#region newItem
			if (t.NewItems != null)
			{
				foreach (IChild child in t.NewItems)
				{
					child.OnAttached(this);
				}
			}
			#endregion
		}

		#region IParent メンバ
		#region children
		public virtual ReadOnlyObservableCollection<IChild> Children
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _readOnlyChildren;
			}
		}

		public virtual int ChildCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _readOnlyChildren.Count;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual IChild ChildAt(int a_index)
		{
			// An out-of-range index yields null rather than throwing.
			if (a_index < 0 || a_index >= ChildCount)
				return null;
			return _children[a_index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual int ChildIndex(IChild a_child)
		{
			if (a_child == null)
				return -1;
			return _children.IndexOf(a_child);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool ContainsChild(IChild a_child)
		{
			if (a_child == null)
				return false;
			return _children.Contains(a_child);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void AddChild(IChild a_child)
		{
			// The flag is true only while attachChild assigns Parent, so an add reached from that
			// assignment changes nothing.
			if (_childAttachedLock)
				return;

			if (a_child == null)
				return;
			else if (a_child == this)
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Interfaces.CanNotSetSelfAsParent}"));
			// A child already present is not added twice, but its Parent is still set.
			if (!_children.Contains(a_child))
				_children.Add(a_child);
			attachChild(a_child);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void InsertChild(int a_index, IChild a_child)
		{
			if (_childAttachedLock)
				return;
			if (a_child == null)
				return;
			if (a_index < 0 || a_index > ChildCount)
				throw new ArgumentOutOfRangeException("a_index");
			if (a_child == this)
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Interfaces.CanNotSetSelfAsParent}"));
			else if (_children.Contains(a_child))
			{
				// An existing child is moved rather than inserted again, so the count stays the
				// same.
				int old_index = _children.IndexOf(a_child);
				if (a_index != old_index)
					_children.Move(old_index, a_index);
			}
			else
				_children.Insert(a_index, a_child);
			attachChild(a_child);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void ReplaceChild(int a_index, IChild a_child)
		{
			if (_childAttachedLock)
				return;
			if (a_child == null)
				return;
			if (a_index < 0 || a_index >= ChildCount)
				throw new ArgumentOutOfRangeException("a_index");
			else if (a_child != this)
			{
				// Because the child is removed first and then inserted, a child already in the
				// list is moved, not copied. For [A,B,C], ReplaceChild(0, C) removes A and then
				// moves C from 1 to 0, leaving [C,B].
				RemoveChildAt(a_index);
				InsertChild(a_index, a_child);
			}
			else
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Interfaces.CanNotSetSelfAsParent}"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void ExchangeChild(int a_index1, int a_index2)
		{
			// Indexes are not checked here. Each assignment raises a Replace event, so for [A,B,C]
			// a swap of 0 and 2 passes through [C,B,C] before [C,B,A]. Parent links are not
			// changed.
			IChild mem = _children[a_index1];
			_children[a_index1] = _children[a_index2];
			_children[a_index2] = mem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void MoveChild(int a_moved_index, int a_moveto_index)
		{
			if (!IsValidIndex(a_moveto_index))
				return;
			else if (a_moved_index == a_moveto_index)
				return;
			else if (!IsValidIndex(a_moved_index))
				return;
			// The target index applies after the removal, so moving 0 to 2 in [A,B,C,D] gives
			// [B,C,A,D]. Parent links are not changed.
			IChild child = _children[a_moved_index];
			_children.RemoveAt(a_moved_index);
			_children.Insert(a_moveto_index, child);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void RemoveChild(IChild a_child)
		{
			// Detaching happens only after a successful removal, so a child that is not in the
			// list keeps its Parent.
			if (_childDetachedLock)
				return;
			else if (a_child == null)
				return;
			else if (_children.Remove(a_child))
				detachChild(a_child);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void RemoveChildAt(int a_index)
		{
			IChild child;
			if (_childDetachedLock)
				return;
			else
				child = _children[a_index];
			// The index is not checked here, and the call does nothing while detachChild is
			// clearing a Parent.
			_children.RemoveAt(a_index);
			detachChild(child);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void ClearChildren()
		{
			// The count is read once and index 0 is removed each time, so children are detached
			// front to back.
			int i, count = _children.Count;
			for (i = 0; i < count; i++)
				RemoveChildAt(0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsValidIndex(int o)
		{
			return o >= 0 && o < ChildCount;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsValidInsertIndex(int o)
		{
			return o >= 0 && !(o > ChildCount);
		}
		#endregion
		#endregion
		#endregion

		#region IArchivable メンバ
		#region Serialize

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Serialize(Archive ar)
		{
			// The flags byte sits between the base data and the children in both read and write,
			// so the stream layout matches.
			Byte flags = 1;
			base.Serialize(ar);
			if (ar.IsWrite)
			{
				ar.Write(flags);
			}
			else
			{
				flags = ar.ReadByte();
			}
			_children.Serialize(ar, true);
		}
		#endregion
		#endregion

		#region private
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void attachChild(IChild o)
		{
			if (o.Parent == this)
				return;
			_childAttachedLock = true;
			o.Parent = this;
			_childAttachedLock = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void detachChild(IChild o)
		{
			// Parent is cleared only while it still points here, so a child already linked to
			// another parent keeps that link.
			if (o.Parent != this)
				return;
			_childDetachedLock = true;
			o.Parent = null;
			_childDetachedLock = false;
		}
		#endregion

		#region field group
		protected ReadOnlyRangeObservableCollection<IChild> _readOnlyChildren;
		protected RangeObservableCollection<IChild> _children;

		/// <summary>
		/// Set only during the Parent assignment in attachChild, and checked by AddChild,
		/// InsertChild and ReplaceChild.
		/// </summary>
		private Boolean _childAttachedLock;
		private Boolean _childDetachedLock;
		#endregion
	}
}
