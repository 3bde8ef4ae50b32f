/*
 * Extension methods that walk and reorder a tree of IChild and IParent nodes. They move upward
 * only through the Parent link and sideways only through the parent's ChildIndex, ChildCount,
 * ChildAt and ExchangeChild members. Upward walks cast each ancestor to IChild to reach its own
 * Parent, so every parent in the tree must also implement IChild. Each method first rejects a null
 * node through ArgumentCheck. Sibling lookups and moves use positions reported by the parent, so
 * they follow the parent's current child order.
 */
using System.Collections;
using System.Collections.Generic;
using Torvoto;
using Torvoto.Obdetor.Commons;
using System.Runtime.CompilerServices;


namespace Torvoto.Core
{
    public static class ChildExtension
    {
        /// <summary>
        /// Returns the nearest ancestor that is a T, starting at the direct parent and never
        /// testing the node itself; it returns default(T) when no ancestor matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Parent<T>(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = a_child.Parent;
            while (parent != null)
            {
                if (parent is T) return (T)parent;
                parent = ((IChild)parent).Parent;
            }
            return default(T);
        }

        /// <summary>
        /// Follows Parent links to the topmost ancestor: for a chain node→A→B it returns B, and it
        /// returns null when the node itself has no parent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IParent RootParent(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            if (a_child.Parent == null) return null;
            IParent p = (IParent)a_child.Parent;
            while (((IChild)p).Parent != null)
            {
                p = (IParent)((IChild)p).Parent;
            }
            return p;
        }


        /// <summary>
        /// Result is overwritten on each match, so the match farthest from the node wins: for
        /// node→A(T)→B→C(T) it returns C, not A.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T RootParent<T>(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            T result = default(T);
            IParent parent = a_child.Parent;
            while (parent != null)
            {
                if (parent is T) result = (T)parent;
                parent = ((IChild)parent).Parent;
            }
            return result;
        }

        /// <summary>
        /// Yields ancestors lazily from nearest to root. Because this is an iterator, the null
        /// check runs only when enumeration starts, not when the method is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<IParent> Parents(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = a_child.Parent;
            while (parent != null)
            {
                yield return parent;
                parent = ((IChild)parent).Parent;
            }
        }

        /// <summary>
        /// Uses the same walk as Parents but yields only ancestors that are T, nearest first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> Parents<T>(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = a_child.Parent;
            while (parent != null)
            {
                if (parent is T) yield return (T)parent;
                parent = ((IChild)parent).Parent;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int IndexInParentChildren(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            // -1 marks a node with no parent; otherwise the position comes from the parent's
            // ChildIndex.
            if( a_child.Parent == null )
            {
                return -1;
            }
            return a_child.Parent.ChildIndex(a_child);
        }


        /// <summary>
        /// Counts Parent links up to the root, so a root is level 0 and its direct child is level
        /// 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int LevelInTree(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            int nReturn = 0;
            IChild thisChild = a_child;
            while (thisChild.Parent != null)
            {
                ++nReturn;
                thisChild = (IChild)thisChild.Parent;
            }
            return nReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRoot(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            return (a_child.Parent == null);
        }

        /// <summary>
        /// Returns the node itself when it has no parent, whereas RootParent returns null in that
        /// case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IChild Root(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            if (a_child.Parent == null)
                return a_child;

            IChild child = a_child;
            while (child.Parent != null)
            {
                child = (IChild)child.Parent;
            }
            return child;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IChild NextSibling(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = (IParent)a_child.Parent;
            if (parent == null)
                return null;

            // For a parent with three children, the last one at index 2 gives 3 here, which is not
            // below ChildCount, so null is returned.
            int index = parent.ChildIndex(a_child) + 1;
            if (index >= parent.ChildCount)
                return null;
            return parent.ChildAt(index);
        }

        /// <summary>
        /// Scans forward past children that are not T and stops at the first match. It returns
        /// default(T) when no match lies after the node or the node has no parent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T NextSibling<T>(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = a_child.Parent;
            if (parent == null)
                return default(T);

            T result = default(T);

            int index = parent.ChildIndex(a_child) + 1;
            while (index < parent.ChildCount)
            {
                IChild child = parent.ChildAt(index);
                if (child is T)
                {
                    result = (T)child;
                    break;
                }
                index = index + 1;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IChild PreviousSibling(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = (IParent)a_child.Parent;
            if (parent == null)
                return null;

            // The first child gives -1 here and so has no previous sibling.
            int index = parent.ChildIndex(a_child) - 1;
            if (index < 0)
                return null;
            return parent.ChildAt(index);
        }

        /// <summary>
        /// Mirrors NextSibling&lt;T&gt;, scanning backward from the position just before the node
        /// down to index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T PreviousSibling<T>(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = a_child.Parent;
            if (parent == null)
                return default(T);

            T result = default(T);

            int index = parent.ChildIndex(a_child) - 1;

            while (index >= 0)
            {
                IChild child = parent.ChildAt(index);
                if (child is T)
                {
                    result = (T)child;
                    break;
                }
                index = index - 1;
            }
            return result;
        }

        /// <summary>
        /// Swaps the node with its previous sibling through ExchangeChild; a first child or a root
        /// is left where it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MoveUp(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = (IParent)a_child.Parent;
            if (parent != null)
            {
                int currentIndex = parent.ChildIndex(a_child);
                int targetIndex = currentIndex - 1;

                if (targetIndex >= 0)
                {
                    parent.ExchangeChild(currentIndex, targetIndex);
                }
            }
        }

        /// <summary>
        /// Swaps the node with its next sibling; the last child or a root is left where it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MoveDown(this IChild a_child)
        {
            ArgumentCheck.IsNotNull(a_child, "a_child");
            IParent parent = (IParent)a_child.Parent;
            if (parent != null)
            {
                int currentIndex = parent.ChildIndex(a_child);
                int targetIndex = currentIndex + 1;

                if (targetIndex < parent.ChildCount)
                {
                    parent.ExchangeChild(currentIndex, targetIndex);
                }
            }
        }
    }
}
