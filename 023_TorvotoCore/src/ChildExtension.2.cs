/*
 * Extension methods on IChild that navigate and reorder a tree through each node's Parent link and
 * the parent's ChildIndex, ChildAt, ChildCount and ExchangeChild members. Upward walks follow
 * Parent repeatedly and cast every ancestor back to IChild, so each ancestor in a chain must also
 * implement IChild. Sibling lookups and moves first find the node's index under its parent, then
 * step forward or back from it. Every method checks the argument with ArgumentCheck.IsNotNull and
 * treats a node with no parent as having no ancestors or siblings.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Torvoto.Core
{
	public static class ChildExtension
	{
		#region Parents
		/// <summary>
		/// 親の返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>親</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T Parent<T>(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			// The walk starts at the direct parent, so the node itself is never returned even if
			// it is a T; the first match going up is the nearest such ancestor, and default(T)
			// comes back when none matches.
			for (var t_parent = a_child.Parent; t_parent != null; t_parent = ((IChild)t_parent).Parent)
			{
				if (t_parent is T)
				{
					return (T)t_parent;
				}
			}
			return default(T);
		}
		/// <summary>
		/// ルートの親の返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>親</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IParent RootParent(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_parent = a_child.Parent;
			// With no parent there is no root ancestor, so null is returned, whereas Root returns
			// the node itself in this case.
			if (t_parent == null)
				return null;

			// Stops at the ancestor whose own Parent is null, which is the topmost one.
			while (((IChild)t_parent).Parent != null)
			{
				t_parent = ((IChild)t_parent).Parent;
			}
			return t_parent;
		}
		/// <summary>
		/// ルートの親の返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>親</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T RootParent<T>(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_result = default(T);
			// Unlike Parent<T>, the walk does not stop at a match but keeps overwriting the
			// result, so the farthest T wins: for ancestors A(T), B, C(T) with C at the top, C is
			// returned.
			for (var t_parent = a_child.Parent; t_parent != null; t_parent = ((IChild)t_parent).Parent)
			{
				if (t_parent is T)
				{
					t_result = (T)t_parent;
				}
			}
			return t_result;
		}
		/// <summary>
		/// 親のリスト返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>親のリスト</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<IParent> Parents(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			// Because this is an iterator, the null check and the walk run only when enumeration
			// starts, not when Parents is called, and each enumeration re-reads the Parent links,
			// nearest ancestor first.
			for (var t_parent = a_child.Parent; t_parent != null; t_parent = ((IChild)t_parent).Parent)
			{
				yield return t_parent;
			}
		}
		/// <summary>
		/// 親のリスト返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>親のリスト</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<T> Parents<T>(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			for (var t_parent = a_child.Parent; t_parent != null; t_parent = ((IChild)t_parent).Parent)
			{
				if (t_parent is T)
				{
					yield return (T)t_parent;
				}
			}
		}
		#endregion

		#region Siblings
		/// <summary>
		/// 兄弟内での位置
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>兄弟内での位置(自分が親の場合-1)</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int IndexInParentChildren(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			// A parentless node reports -1; otherwise the value comes straight from the parent's
			// ChildIndex.
			if (a_child.Parent == null)
				return -1;

			return a_child.Parent.ChildIndex(a_child);
		}
		#endregion

		/// <summary>
		/// 木構造中の自分の位置を返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>木構造中の自分の位置(一番上の場合0)</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int LevelInTree(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_result = 0;
			// Counts Parent links up to the root: a root gives 0, its child 1, a grandchild 2.
			for (var t_child = a_child; t_child.Parent != null; t_child = (IChild)t_child.Parent)
			{
				t_result++;
			}
			return t_result;
		}
		/// <summary>
		/// 位置チェック<br/>
		/// 自分が一番上かどうかチェックする
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>true:一番上である false:一番上ではない</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsRoot(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");
			return a_child.Parent == null;
		}
		/// <summary>
		/// ルートを返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>ルート</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IChild Root(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			// Starts from the node itself, so a parentless node is its own root.
			var t_result = a_child;
			while (t_result.Parent != null)
			{
				t_result = (IChild)t_result.Parent;
			}
			return t_result;
		}

		/// <summary>
		/// 自分の次の兄弟を返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>自分の次の兄弟(兄弟がいなかった場合null)</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IChild NextSibling(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_parent = a_child.Parent;
			if (t_parent == null)
				return null;

			// Example: with 3 children and this node at index 2, t_index becomes 3, which is not
			// less than ChildCount, so null is returned.
			var t_index = t_parent.ChildIndex(a_child) + 1;
			if (t_index >= t_parent.ChildCount)
				return null;

			return t_parent.ChildAt(t_index);
		}
		/// <summary>
		/// 自分の次の兄弟を返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>自分の次の兄弟(兄弟がいなかった場合null)</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T NextSibling<T>(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_parent = a_child.Parent;
			if (t_parent == null)
				return default(T);

			var t_result = default(T);
			// Scans forward from the next index and returns the first child of type T, skipping
			// others; default(T) if none follows.
			for (int t_cnt = t_parent.ChildIndex(a_child) + 1; t_cnt < t_parent.ChildCount; t_cnt++)
			{
				var t_tmp = t_parent.ChildAt(t_cnt);
				if (t_tmp is T)
				{
					t_result = (T)t_tmp;
					break;
				}
			}
			return t_result;
		}
		/// <summary>
		/// 自分の前の兄弟を返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>自分の前の兄弟(兄弟がいなかった場合null)</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IChild PreviousSibling(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_parent = a_child.Parent;
			if (t_parent == null)
				return null;

			// The first child (index 0) gives -1 here and therefore null.
			var t_index = t_parent.ChildIndex(a_child) - 1;
			if (t_index < 0)
				return null;

			return t_parent.ChildAt(t_index);
		}
		/// <summary>
		/// 自分の前の兄弟を返却
		/// </summary>
		/// <param name="a_child">子</param>
		/// <returns>自分の前の兄弟(兄弟がいなかった場合null)</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T PreviousSibling<T>(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_parent = a_child.Parent;
			if (t_parent == null)
				return default(T);

			var t_result = default(T);
			// Scans backward toward index 0, returning the nearest earlier child of type T.
			for (int t_cnt = t_parent.ChildIndex(a_child) - 1; t_cnt >= 0; t_cnt--)
			{
				var t_tmp = t_parent.ChildAt(t_cnt);
				if (t_tmp is T)
				{
					t_result = (T)t_tmp;
					break;
				}
			}
			return t_result;
		}

		/// <summary>
		/// 自分を前に移動
		/// </summary>
		/// <param name="a_child">子</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void MoveUp(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_parent = a_child.Parent;
			if (t_parent == null)
				return;

			var t_index = t_parent.ChildIndex(a_child);
			var t_index2 = t_index - 1;
			// Already first, so there is nothing to swap and the call does nothing, as it does for
			// a parentless node.
			if (t_index2 < 0)
				return;

			// Swaps this node with its predecessor in the parent's child order, e.g. indexes 2 and
			// 1.
			t_parent.ExchangeChild(t_index, t_index2);
		}
		/// <summary>
		/// 自分を後ろに移動
		/// </summary>
		/// <param name="a_child">子</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void MoveDown(this IChild a_child)
		{
			ArgumentCheck.IsNotNull(a_child, "a_child");

			var t_parent = a_child.Parent;
			if (t_parent == null)
				return;

			var t_index = t_parent.ChildIndex(a_child);
			var t_index2 = t_index + 1;
			// Already last under the parent, so the call does nothing.
			if (t_index2 >= t_parent.ChildCount)
				return;

			t_parent.ExchangeChild(t_index, t_index2);
		}
	}
}
