/*
 * Searches WPF element trees in five ways: upward through visual parents only; upward through
 * mixed logical and visual parents; downward through visual children, depth-first with an optional
 * filter and depth limit; downward through logical children; and upward along the templated-parent
 * chain. Every search starts from the given element's parent or children, so the element itself is
 * never returned. The single-result searches return null when nothing matches, and the enumerating
 * ones are lazy iterators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Torvoto.Obdetor.Commons.Windows
{
    /// <summary>
    /// Helpers that access the visual tree.
    /// <para>This is a modified copy of https://github.com/Orcomp/Orc.Wpf/blob/dev/src/Orc.Wpf/Helpers/VisualTreeHelperExtensions.cs</para>
    /// </summary>
    public static class VisualTreeExtensions
    {
        #region Ancestors

        /// <summary>
        /// Climbs one visual parent at a time and returns the nearest one assignable to T.
        /// </summary>
        public static T GetVisualAncestor<T>(this DependencyObject d) where T : class
        {
            var parent = VisualTreeHelper.GetParent(d);
            while (parent != null)
            {
                var match = parent as T;
                if (match != null)
                {
                    return match;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return default(T);
        }

        public static DependencyObject GetVisualAncestor(this DependencyObject d, Func<DependencyObject, bool> filter)
        {
            var parent = VisualTreeHelper.GetParent(d);
            while (parent != null)
            {
                if (filter(parent))
                {
                    return parent;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        /// <summary>
        /// Recurses once per level through GetParentObject, so at each step a logical or content
        /// parent is preferred over the visual one. Recursion depth equals the number of levels
        /// climbed.
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = child.GetParentObject();
            if (parent == null)
            {
                return null;
            }
            var parentDependencyObject = parent as T;
            if (parentDependencyObject is T)
            {
                return parentDependencyObject;
            }
            return parent.FindAncestor<T>();
        }

        public static DependencyObject FindAncestor(this DependencyObject child, Func<DependencyObject, bool> filter)
        {
            var parent = child.GetParentObject();
            if (parent == null)
            {
                return null;
            }
            if (filter(parent))
            {
                return parent;
            }
            return parent.FindAncestor(filter);
        }

        /// <summary>
        /// Lookup order is as follows. Null gives null. A ContentElement gets its content parent,
        /// or else its logical Parent if it is a FrameworkContentElement, and never falls back to
        /// the visual tree. A FrameworkElement gets its logical Parent when one is set. Everything
        /// else, including a FrameworkElement without a logical parent, gets its visual parent.
        /// </summary>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }
            var contentElement = child as ContentElement;
            if (contentElement != null)
            {
                var parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                {
                    return parent;
                }
                var frameworkContentElement = contentElement as FrameworkContentElement;
                return frameworkContentElement == null ? null : frameworkContentElement.Parent;
            }
            var frameworkElement = child as FrameworkElement;
            if (frameworkElement != null)
            {
                var parent = frameworkElement.Parent;
                if (parent != null)
                {
                    return parent;
                }
            }
            return VisualTreeHelper.GetParent(child);
        }

        #endregion

        #region Descendents

        /// <summary>
        /// depth counts the extra levels below the direct children: 0 tests only the children, and
        /// 1 adds grandchildren. The default of -1 keeps decreasing without ever reaching 0, so the
        /// whole subtree is searched. Each child is tested before its own subtree and before later
        /// siblings. The filter only decides what counts as a match, so children that fail it are
        /// still searched.
        /// </summary>
        public static T GetVisualDescendent<T>(this DependencyObject d, Func<T, bool> filter = null, int depth = -1) where T : DependencyObject
        {
            var childCount = VisualTreeHelper.GetChildrenCount(d);
            for (var i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(d, i);

                var match = child as T;
                if (match != null && (filter == null || filter(match)))
                {
                    return match;
                }

                if (depth == 0)
                {
                    continue;
                }

                var descendent = child.GetVisualDescendent(filter, depth - 1);
                if (descendent != null)
                {
                    return descendent;
                }
            }

            return null;
        }

        /// <summary>
        /// Yields in the same order as GetVisualDescendent, and also yields the matching
        /// descendants of a matching element. Each yielded item passes through one nested iterator
        /// per level, so deep trees cost more per item.
        /// </summary>
        public static IEnumerable<T> GetVisualDescendents<T>(this DependencyObject d, Func<T, bool> filter = null, int depth = -1) where T : DependencyObject
        {
            var childCount = VisualTreeHelper.GetChildrenCount(d);
            for (var i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(d, i);

                var match = child as T;
                if (match != null && (filter == null || filter(match)))
                {
                    yield return match;
                }

                if (depth == 0)
                {
                    continue;
                }

                foreach (var result in child.GetVisualDescendents(filter, depth - 1))
                {
                    yield return result;
                }
            }
        }
        
        /// <summary>
        /// An unfiltered depth-first search with no depth limit. Each child is cast to Visual, so a
        /// child that is not a Visual makes the cast throw.
        /// </summary>
        public static T GetVisualChild<T>(this Visual parent) where T : Visual
        {
            T child = default(T);
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < numVisuals; i++)
            {
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T ?? GetVisualChild<T>(v);
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        #endregion

        #region Logical

        /// <summary>
        /// LogicalTreeHelper.GetChildren can return plain objects such as strings; those never
        /// match T and are not searched.
        /// </summary>
        public static IEnumerable<T> GetLogicalDescendents<T>(this DependencyObject d) where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(d))
            {
                if (child is T)
                {
                    yield return child as T;
                }

                if (!(child is DependencyObject))
                {
                    continue;
                }

                foreach (var result in ((DependencyObject)child).GetLogicalDescendents<T>())
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// FirstOrDefault stops the lazy walk at the first match, so the tree is visited only up to
        /// that point.
        /// </summary>
        public static T GetLogicalDescendent<T>(this DependencyObject d) where T : DependencyObject
        {
            return d.GetLogicalDescendents<T>().FirstOrDefault();
        }

        /// <summary>
        /// Walks TemplatedParent links rather than logical or visual parents. Returns null at the
        /// first templated parent that is missing or is not a FrameworkElement.
        /// </summary>
        public static T FindParent<T>(this FrameworkElement element) where T : FrameworkElement
        {
            var parent = element.TemplatedParent as FrameworkElement;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = parent.TemplatedParent as FrameworkElement;
            }

            return null;
        }

        #endregion
    }
}
