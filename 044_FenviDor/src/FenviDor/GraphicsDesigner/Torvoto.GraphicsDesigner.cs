using System.Linq;
using App.Grouping;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using MatrixHelpers;

namespace FenviDor.GraphicsDesigner {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Designer.Xaml;
    using FenviDor.GraphicsDesigner.Extensions.Zoom;
    using ICSharpCode.WpfDesign.Designer;
    using ICSharpCode.WpfDesign.Designer.Services;

    /// <summary>
    /// <see cref="DesignItem" /> 的扩展。
    /// </summary>
    public static partial class DesignItemExtension {
        /// <summary>
        /// 获取 Design Context。
        /// </summary>
        /// <param name="designItems">The design items.</param>
        /// <returns>Design Context。</returns>
        /// <exception cref="System.ArgumentNullException">
        /// designItems
        /// </exception>
        public static DesignContext GetDesignContext(this IEnumerable<DesignItem> designItems) {
            // Only the first item is read, so every item in the sequence is taken to share its
            // context.
            DesignItem firstItem = designItems.FirstOrDefault();

            // An empty sequence throws here rather than returning null, so callers must pass at
            // least one item.
            if (firstItem == null) {
                throw new ArgumentNullException("designItems集合的数目必须大于1");
            }

            // A first item with no context also throws, so a non-null result is always returned.
            if (firstItem.Context == null) {
                throw new ArgumentNullException("firstItem.Context can not be null");
            }

            return firstItem.Context;
        }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The display name.</returns>
        public static string GetDisplayName(this DesignItem item) => (string)RotationHelper.DescribeGraphic(item);

        /// <summary>
        /// Designitem是否锁定。
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="checkGroupItem">if set to <c>true</c> [check group item].</param>
        /// <returns>
        /// <c>true</c> if [is locked] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsLocked(this DesignItem item, bool checkGroupItem = false) => PropertyEditorService.IsLocked(item, checkGroupItem);

        /// <summary>
        /// Boolean value that indicates whether the specified <see cref="DesignItem" /> is a group item.
        /// </summary>
        /// <param name="item">The <see cref="DesignItem" />.</param>
        /// <returns>Boolean value.</returns>
        public static bool IsGroupItem(this DesignItem item) => GroupElementsCommand.IsGroupCanvas(item);

        /// <summary>
        /// Designitem是否在组内。
        /// </summary>
        /// <param name="designItem">The design item.</param>
        /// <returns>
        /// 是否在组内。
        /// </returns>
        public static bool IsInGroup(this DesignItem designItem) => GroupElementsCommand.IsInGroup(designItem);

        /// <summary>
        /// DesignItem是否根组项。
        /// </summary>
        /// <param name="designItem">The design item.</param>
        /// <returns>
        /// 是否根组项。
        /// </returns>
        public static bool IsRootGroupItem(this DesignItem designItem) => GroupElementsCommand.IsTopLevelGroup(designItem);

        /// <summary>
        /// 返回Designitem根 GroupItem。如果没有则返回null。
        /// </summary>
        /// <param name="designItem">The design item.</param>
        /// <returns>
        /// Designitem根GroupItem。
        /// </returns>
        [CanBeNull]
        public static DesignItem FindRootParentGroupItem(this DesignItem designItem) => (DesignItem)GroupElementsCommand.FindGroupAncestor(designItem);

        /// <summary>
        /// 返回锁定集合。
        /// </summary>
        /// <param name="items">支持<see cref="IList{T}"/>和<see cref="IQueryable{T}"/>。</param>
        /// <returns>返回锁定集合。</returns>
        public static IEnumerable<DesignItem> OnlyLockedItems(this IEnumerable<DesignItem> items) {
            // A List is used as it is. Any other sequence is copied once, so FirstOrDefault and
            // the later filter do not enumerate the source twice.
            var l = items as List<DesignItem> ?? items.ToList();
            var firstItem = l.FirstOrDefault();
            // The root is taken from the first item's context, on the assumption that all items
            // share it. Empty input returns the empty list unchanged.
            if (firstItem != null) {
                return l.OnlyLockedItems(firstItem.Context.RootItem);
            }

            return l;
        }

        /// <summary>
        /// Only the locked items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="rootItem">The root item.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">rootItem</exception>
        private static IEnumerable<DesignItem> OnlyLockedItems(this IEnumerable<DesignItem> items, DesignItem rootItem) {
            if (rootItem == null) {
                throw new ArgumentNullException("rootItem");
            }

            // The root item is always left out, even when it reports locked. The filter is
            // deferred: IsLocked runs when the result is enumerated, and a caller's List that
            // changes before then shows those changes.
            return items.Where(t => t != rootItem && t.IsLocked());
        }

        /// <summary>
        /// 返回未锁定集合。
        /// </summary>
        /// <param name="items">支持<see cref="IList{T}"/>和<see cref="IQueryable{T}"/>。</param>
        /// <returns>返回集合。</returns>
        public static IEnumerable<DesignItem> OnlyUnLockedItems(this IEnumerable<DesignItem> items) {
            var l = items as List<DesignItem> ?? items.ToList();
            var firstItem = l.FirstOrDefault();
            if (firstItem != null) {
                return l.OnlyUnLockedItems(firstItem.Context.RootItem);
            }

            return l;
        }

        /// <summary>
        /// Only the un locked items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="rootItem">The root item.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">rootItem</exception>
        private static IEnumerable<DesignItem> OnlyUnLockedItems(this IEnumerable<DesignItem> items, DesignItem rootItem) {
            if (rootItem == null) {
                throw new ArgumentNullException("rootItem");
            }

            // The root item is always left out here too, so the locked and unlocked results
            // together never contain it. The filter is deferred in the same way.
            return items.Where(t => t != rootItem && !t.IsLocked());
        }

        /// <summary>
        /// 返回排除根元素集合。
        /// </summary>
        /// <param name="items">支持<see cref="List{T}"/>和<see cref="IQueryable{T}"/>。</param>
        /// <returns>返回集合。</returns>
        public static IEnumerable<DesignItem> ExceptRootItem(this IEnumerable<DesignItem> items) {
            // This uses the same List reuse or single copy as OnlyLockedItems.
            var l = items as List<DesignItem> ?? items.ToList();
            var firstItem = l.FirstOrDefault();
            if (firstItem != null) {
                // Only the first item's context supplies the root. An empty input skips the root
                // lookup and returns the empty list.
                return l.ExceptRootItem(firstItem.Context.RootItem);
            }

            return l;
        }

        /// <summary>
        /// Exceptroots the item.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="rootItem">The root item.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">rootItem</exception>
        private static IEnumerable<DesignItem> ExceptRootItem(this IEnumerable<DesignItem> items, DesignItem rootItem) {
            if (rootItem == null) {
                throw new ArgumentNullException("rootItem");
            }

            // Reference comparison is used, so only that exact root instance is dropped. The
            // filter is deferred.
            return items.Where(t => t != rootItem);
        }

        /// <summary>
        /// Designitem是否是RootItem子项。
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public static bool IsRootItemChild(this DesignItem item) => item.Parent == item.Context.RootItem;

        /// <summary>
        /// Boolean value that indicates whether the specified <see cref="DesignItem" /> is root item.
        /// </summary>
        /// <param name="item">The <see cref="DesignItem" />.</param>
        /// <returns>Boolean value that indicates whether the specified <see cref="DesignItem" /> is root item.</returns>
        public static bool IsRootItem(this DesignItem item) => item == item.Context.RootItem;
    }
}
