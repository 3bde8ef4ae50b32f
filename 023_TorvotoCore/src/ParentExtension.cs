using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Torvoto.Core
{
    /// <summary>
    /// Provides useful IParent related extension methods.
    /// </summary>
    public static class ParentExtension
    {
        #region IParent Property Validation

        /// <summary>
        /// Validates that all of the indexes given are valid considering the
        /// child element counts of this IParent implementation
        /// </summary>
        /// <param name="a_indexes">Array of index variables to validate</param>
        /// <returns>True if all of the given indexes are valid for this a_parent</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AreChildIndexesValid(this IParent a_parent, params int[] a_indexes)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            var t_count = a_parent.ChildCount;
            // An empty index list returns true; a null array throws here.
            var t_paramCount = a_indexes.Length;

            for (var i = 0; i < t_paramCount; i++)
            {
                // Valid range is 0 to ChildCount - 1; with 3 children, 0 and 2 pass, 3 and -1
                // fail.
                if (a_indexes[i] >= t_count)
                {
                    return false;
                }

                if (a_indexes[i] < 0)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region IChild List Handling

        /// <summary>
        /// Returns all children implementing the T that are associated with a_parent
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> Children<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            return a_parent.Children.OfType<T>();
        }

        /// <summary>
        /// Returns all children that are under a Parent recursively
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<IChild> ChildrenAllLevels(this IParent a_parent)
        {
            // As this is an iterator, the check runs only when enumeration starts, not when the
            // method is called.
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            // Pre-order: each child is yielded before its own descendants, so a parent always
            // comes before everything beneath it.
            foreach (var t_child in a_parent.Children)
            {
                yield return t_child;

                if (t_child is IParent)
                {
                    var t_parent = t_child as IParent;

                    foreach (var t_childChild in t_parent.ChildrenAllLevels())
                    {
                        yield return t_childChild;
                    }
                }
            }
        }

        /// <summary>
        /// Returns all children that are under a Parent recursively and are T
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> ChildrenAllLevels<T>(this IParent a_parent)
        {
            // As this is an iterator, the check runs only when enumeration starts, not when the
            // method is called.
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            foreach (var t_child in a_parent.Children)
            {
                // A child that is not T is still descended into below, so T elements nested under
                // other kinds are found.
                if (t_child is T)
                {
                    yield return (T)(object)t_child;
                }

                if (t_child is IParent)
                {
                    var t_parent = t_child as IParent;

                    foreach (var t_childChild in t_parent.ChildrenAllLevels<T>())
                    {
                        yield return t_childChild;
                    }
                }
            }
        }

        #endregion

        #region Counting

        /// <summary>
        /// Returns the number of children implementing the given T
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ChildCount<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            // A null child is never counted, since null is never T.
            return a_parent.Children.Count(item => item is T);
        }

        /// <summary>
        /// Returns the number of children for this parent recursively
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ChildCountAllLevels(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            var t_count = 0;

            foreach (var t_child in a_parent.Children)
            {
                if (t_child is IParent)
                {
                    var t_parent = t_child as IParent;

                    // Each child adds its descendants plus itself; two children, one with three of
                    // its own, give 5.
                    t_count += t_parent.ChildCountAllLevels();
                }

                ++t_count;
            }

            return t_count;
        }

        /// <summary>
        /// Returns the number of children for this parent recursively implementing T
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ChildCountAllLevels<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            var t_count = 0;

            foreach (var t_child in a_parent.Children)
            {
                if (t_child is T)
                {
                    ++t_count;
                }

                // Non-T parents are still searched, so a T grandchild under a non-T child is
                // counted.
                if (t_child is IParent)
                {
                    var t_parent = t_child as IParent;

                    t_count += t_parent.ChildCountAllLevels<T>();
                }
            }

            return t_count;
        }

        #endregion

        #region Searching

        /// <summary>
        /// Returns the first child of the given parent
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IChild FirstChild(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            // Returns null when there are no children.
            return a_parent.Children.FirstOrDefault();
        }

        /// <summary>
        /// Returns the first child of the given parent implementing the given T
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FirstChild<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            // When no child is T this unboxes null: T must be a reference or nullable type, or a
            // NullReferenceException is thrown.
            return (T)(object)a_parent.Children.FirstOrDefault(item => item is T);
        }

        /// <summary>
        /// Returns the last child of the given parent
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IChild LastChild(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            // Walks the whole sequence unless Children is an IList; returns null when there are no
            // children.
            return a_parent.Children.LastOrDefault();
        }

        /// <summary>
        /// Returns the last child of the given parent implementing the given T
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T LastChild<T>(this IParent a_parent)
        {
            ArgumentCheck.IsNotNull(a_parent, "a_parent");

            // When no child is T this unboxes null: T must be a reference or nullable type, or a
            // NullReferenceException is thrown.
            return (T)(object)a_parent.Children.LastOrDefault(item => item is T);
        }

        #endregion
    }
}
