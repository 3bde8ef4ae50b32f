namespace DesignModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using FenviDor.GraphicsDesigner;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Designer;

    /// <summary>
    /// Xaml操作服务。
    /// </summary>
    internal class SelectionHelper
    {
        /// <summary>
        /// The design context.
        /// </summary>
        private readonly DesignContext context;

        /// <summary>
        /// Gets the services.
        /// </summary>
        private ServiceContainer Services
        {
            get { return this.context.Services; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionHelper" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <exception cref="System.ArgumentNullException">context</exception>
        public SelectionHelper(DesignContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            this.context = context;
        }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        /// <returns></returns>
        public ICollection<DesignItem> GetSelectedItems()
        {
            // Returns the selection service's own collection rather than a copy, so it reflects
            // later selection changes.
            return this.Services.Selection.SelectedItems;
        }

        /// <summary>
        /// Gets the selected items except root item.
        /// </summary>
        /// <returns></returns>
        public ICollection<DesignItem> GetSelectedItemsExceptRoot()
        {
            // Copied into a new list so the result stays fixed when the selection changes
            // afterwards.
            return this.Services.Selection.SelectedItems.ExceptRootItem().ToList();
        }

        /// <summary>
        /// Gets the only un locked selected items.
        /// </summary>
        /// <returns></returns>
        public ICollection<DesignItem> GetUnlockedItems()
        {
            // A copy, like the locked variant; together the two split the current selection by
            // lock state.
            return this.Services.Selection.SelectedItems.OnlyUnLockedItems().ToList();
        }

        /// <summary>
        /// Gets the only locked selected items.
        /// </summary>
        /// <returns></returns>
        public ICollection<DesignItem> GetLockedItems()
        {
            return this.Services.Selection.SelectedItems.OnlyLockedItems().ToList();
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        /// <param name="parentComponent">The parent component.</param>
        /// <param name="components">The children.</param>
        /// <param name="positions">The positions.</param>
        public static void InsertComponents(object parentComponent, IList<DesignItem> components, IList<Rect> positions)
        {
            // Kept outside the try so the catch can abort an operation that started but failed
            // during commit.
            PlacementOperation operation = null;
            try
            {
                // The parent must be a DesignItem or the cast throws; components and positions are
                // paired by index, so both lists need the same order and length.
                operation = PlacementOperation.TryStartInsertNewComponents(((DesignItem)parentComponent), components, positions, PlacementType.AddItem);
                if (operation != null)
                {
                    operation.Commit();
                }
            }
            catch (Exception)
            {
                // Null when the start call itself threw, leaving nothing to abort.
                if (operation != null)
                {
                    operation.Abort();
                }
                // Rethrown unchanged after cleanup so callers still see the original error.
                throw;
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="parentComponent">The parent component.</param>
        /// <param name="child">The child.</param>
        /// <param name="position">The position.</param>
        public static void InsertComponent(object parentComponent, object child, Rect position)
        {
            // Wraps the single child and rectangle in one-element arrays so they line up by index;
            // the child must be a DesignItem.
            InsertComponents(parentComponent,
                      new[] { (DesignItem)child },
                      new[] { position });
        }

        /// <summary>
        /// Removes the items.
        /// </summary>
        /// <param name="items">The items.</param>
        public void DeleteItems(ICollection<DesignItem> items)
        {
            // All given items are removed in one call.
            ModelTools.DeleteComponents(items);
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void DeleteItem(DesignItem item)
        {
            this.DeleteItems(new DesignItem[] { item });
        }
    }
}
