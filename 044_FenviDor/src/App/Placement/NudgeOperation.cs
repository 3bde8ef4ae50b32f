/*
 * Abstract base for operations over a collection of design items. It holds either that collection
 * or a DesignContext, and derives the context to work in from whichever was given. Static helpers
 * read the active design context fresh on each call. They return its primary selection, its
 * unlocked items, its selected items apart from the root, or its selected graphics sorted by
 * ZIndex.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;

namespace App.Placement
{
    abstract class NudgeOperation
    {
        readonly ICollection<DesignItem> affectedElements;
        readonly object item;

        public abstract void Execute4();

        protected NudgeOperation(ICollection<DesignItem> affectedElements)
        {
            // Starts empty, then stores the caller's collection by reference, so later changes to
            // that collection are visible here.
            this.affectedElements = new Collection<DesignItem>();
            if (affectedElements == null)
                throw new ArgumentNullException("affectedElements");
            this.affectedElements = affectedElements;
        }

        protected NudgeOperation(DesignItem affectedElement)
        {
            this.affectedElements = new Collection<DesignItem>();
            if (affectedElement == null)
                throw new ArgumentNullException("affectedElement");
            // A one-element array is fixed-size, so Add or Remove on AffectedElements2 would throw
            // for this case.
            this.affectedElements = new DesignItem[] { affectedElement };
        }
        protected NudgeOperation(DesignContext item)
        {
            this.affectedElements = new Collection<DesignItem>();
            // The element collection stays empty here, so Context relies on item.
            this.item = item;
        }
        #region accessors

        public ICollection<DesignItem> AffectedElements2()
        {
            return affectedElements;
        }

        protected virtual DesignContext Context()
        {
            // With no context and at least one element, the first element's Context is used. With
            // no context and an empty collection, item is null and the cast yields null.
            if (item == null && AffectedElements2().Count > 0)
            {
                return AffectedElements2().First().Context;
            }
            else
            {
                return (DesignContext)item;
            }
        }

        protected internal static DesignItem GetSelectedItem()
        {
            return ActiveGraphicsViewHelper.GetActiveDesignContext().Services.Selection.PrimarySelection;
        }

        protected internal static ICollection<DesignItem> GetAllItems()
        {
            return ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetRootService().GetUnlockedItems();
        }

        protected internal static IGraphic[] GetSortedGraphics()
        {
            DesignContext context = ActiveGraphicsViewHelper.GetActiveDesignContext();
            IGraphicsProvider provider = context.Services.GetGraphicsProvider();

            // Root is excluded, items are mapped to graphics, OfType drops any null results, and
            // the remaining graphics are ordered by ascending ZIndex.
            return context.Services.Selection.SelectedItems.ExceptRootItem().ToArray().Select<DesignItem, IGraphic>(provider.GetGraphic).OfType<IGraphic>().OrderBy(x => x.ZIndex).ToArray();
        }
        protected internal static ICollection<DesignItem> GetContainerItems()
        {
            return ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetRootService().GetSelectedItemsExceptRoot();
        }

        protected internal static ICollection<DesignItem> GetItemsExceptPrimary()
        {
            var services = ActiveGraphicsViewHelper.GetActiveDesignContext().Services;
            var primary = services.Selection.PrimarySelection;
            var result = services.GetRootService().GetUnlockedItems();
            // Removes the primary selection from the collection GetUnlockedItems returned, so the
            // result holds the other unlocked items.
            result.Remove(primary);

            return result;
        }
        #endregion
    }
}
