namespace Torvoto.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Extension helpers over IParent; each one checks a_parent for null first and reads only the
    /// Children collection and ChildCount.
    /// </summary>
    public static class ParentExtension
    {
        /// <summary>
        /// Gets a value indicating whether the <paramref name="a_parent"/> has children with given indexes.
        /// </summary>
        /// <param name="a_parent">A Parent instance. Cannot be <c>null</c>.</param>
        /// <param name="a_indexes">List of indexes to check.</param>
        /// <returns>True, if all indexes exist in the Children collection, false otherwise.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool AreChildIndexesValid(this IParent a_parent, params int[] a_indexes)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            // ChildCount is read once, so all indexes are checked against the same count.
            int childCount = a_parent.ChildCount;
            // A null a_indexes throws here. An empty list passes the loop and returns true.
            int indexCount = a_indexes.Length;

            for (int i = 0; i < indexCount; i++)
            {
                // Valid indexes are 0 through ChildCount - 1; the first index outside that range
                // returns false.
                if (a_indexes[i] < 0 || a_indexes[i] >= childCount)
                {
                    return false;
                }
            }

            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<T> Children<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");
            // Keeps only the direct children that are a T, in collection order.
            return a_parent.Children.OfType<T>();
        }

        /// <summary>
        /// Gets the enumerator for all child elements within this parent, including children of children.
        /// </summary>
        /// <param name="a_parent">The parent.</param>
        /// <returns>The collection of child elements.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<IChild> ChildrenAllLevels(this IParent a_parent)
        {
            // This is an iterator, so the null check runs on the first MoveNext, not when the
            // method is called.
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            foreach (var child in a_parent.Children)
            {
                // Pre-order: each child comes before all of its own descendants.
                yield return child;

                var parent = child as IParent;

                if (parent != null)
                {
                    // Each nesting level adds another enumerator, so yielding an item costs time
                    // in proportion to its depth.
                    foreach (var childOfchild in parent.ChildrenAllLevels())
                    {
                        yield return childOfchild;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the enumerator for all child elements of a given type within this parent, including children of children.
        /// </summary>
        /// <typeparam name="T">The type of the elements searched for.</typeparam>
        /// <param name="a_parent">The parent.</param>
        /// <returns>The collection of child elements of a given type.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<T> ChildrenAllLevels<T>(this IParent a_parent)
        {
            // Runs lazily like ChildrenAllLevels, so a null parent is reported only once
            // enumeration starts.
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            foreach (var child in a_parent.Children)
            {
                if (child is T)
                {
                    // The cast goes through object so it compiles for any unconstrained T; the
                    // is-check above means it cannot fail here.
                    yield return (T)(object)child;
                }

                // A child that is not a T is still descended into, so matches below non-matching
                // nodes are found.
                var parent = child as IParent;

                if (parent != null)
                {
                    foreach (var childOfchild in parent.ChildrenAllLevels<T>())
                    {
                        yield return childOfchild;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int ChildCount<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");
            // Counts direct children only; use ChildCountAllLevels<T> to include deeper levels.
            return a_parent.Children.Count(e => e is T);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int ChildCountAllLevels(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            int count = 0;

            foreach (var child in a_parent.Children)
            {
                var parent = child as IParent;

                if (parent != null)
                {
                    // Descendants are added before the child itself; e.g. two children, one
                    // holding three more, gives 3 + 1 + 1 = 5.
                    count += parent.ChildCountAllLevels();
                }

                count++;
            }

            return count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int ChildCountAllLevels<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            int count = 0;

            foreach (var child in a_parent.Children)
            {
                if (child is T)
                {
                    count++;
                }

                var parent = child as IParent;

                if (parent != null)
                {
                    // Recursion happens whether or not the child matched T, mirroring
                    // ChildrenAllLevels<T>.
                    count += parent.ChildCountAllLevels<T>();
                }
            }

            return count;
        }

        /// <summary>
        /// Gets the first child or null.
        /// </summary>
        /// <param name="a_parent">The parent.</param>
        /// <returns>
        /// The first child or null
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IChild FirstChild(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");
            // Returns null when the parent has no children.
            return a_parent.Children.FirstOrDefault();
        }

        /// <summary>
        /// Gets the first child or null.
        /// </summary>
        /// <typeparam name="T">The required child type</typeparam>
        /// <param name="a_parent">The parent.</param>
        /// <returns>The first child or null</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static T FirstChild<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");
            // With no match, FirstOrDefault gives null, which yields null for a reference T but
            // throws on unboxing when T is a non-nullable value type.
            return (T)(object)a_parent.Children.FirstOrDefault(e => e is T);
        }

        /// <summary>
        /// Gets the last child or null.
        /// </summary>
        /// <param name="a_parent">The parent.</param>
        /// <returns>
        /// The last child or null
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IChild LastChild(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");
            // Returns null when the parent has no children.
            return a_parent.Children.LastOrDefault();
        }

        /// <summary>
        /// Gets the last child or null.
        /// </summary>
        /// <typeparam name="T">The required child type</typeparam>
        /// <param name="a_parent">The parent.</param>
        /// <returns>The last child or null</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static T LastChild<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");
            // Same null rule as FirstChild<T>: no match gives null for a reference T and throws
            // for a non-nullable value type T.
            return (T)(object)a_parent.Children.LastOrDefault(e => e is T);
        }
    }
}
