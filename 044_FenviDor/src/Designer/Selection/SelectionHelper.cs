/*
 * Wraps a design context's selection service so callers can read the current selection, either
 * whole or filtered by root or lock state, and can insert or delete design items. The filtered
 * getters copy their results into new lists, while GetSelectedItems returns the service's own
 * collection. Insertion runs a placement operation that is committed on success and aborted if
 * anything throws.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

using ICSharpCode.WpfDesign;

using FenviDor.GraphicsDesigner;

namespace Designer.Selection
{
	internal class SelectionHelper
	{
		readonly DesignContext _context;

		ServiceContainer Services
		{
			get
			{
				return _context.Services;
			}
		}

	    public SelectionHelper(DesignContext context)
		{
			if (context == null) {
                throw new ArgumentNullException("context");
			}

		    _context = context;
		}

        public ICollection<DesignItem> GetSelectedItems()
		{
            return Services.Selection.SelectedItems;
		}

        public ICollection<DesignItem> GetSelectedItemsExceptRoot()
        {
            return Services.Selection.SelectedItems.ExceptRootItem().ToList();
        }

        public ICollection<DesignItem> GetUnlockedSelectedItems()
        {
            return Services.Selection.SelectedItems.OnlyUnLockedItems().ToList();
        }

        public ICollection<DesignItem> GetLockedSelectedItems()
        {
            return Services.Selection.SelectedItems.OnlyLockedItems().ToList();
        }

        public static void InsertComponents(object selectedItem, IList<DesignItem> list, IList<Rect> rectList)
        {
            PlacementOperation operation = null;
            try {
                // A null operation means placement could not start, and the method then returns
                // without inserting anything or raising an error.
                operation = PlacementOperation.TryStartInsertNewComponents(
                    (DesignItem)selectedItem, list, rectList,
                    PlacementType.AddItem
                    );
                if (operation != null) { operation.Commit(); }
            }
            catch (Exception)
            {
                // The operation is still null if the call to start it threw, so Abort runs only on
                // an operation that started. The original exception is then rethrown.
                if (operation != null)
                {
                    operation.Abort();
                }
                throw;
            }
        }

        /// <summary>
        /// The casts throw InvalidCastException if selectedItem or item is not a DesignItem.
        /// </summary>
        public static void InsertComponent(object selectedItem, object item, Rect rect)
        {
            InsertComponents(selectedItem, new DesignItem[] { (DesignItem)item }, new[] { rect });
        }

        public void DeleteItems(ICollection<DesignItem> items)
        {
            ICSharpCode.WpfDesign.Designer.ModelTools.DeleteComponents(items);
        }

        public void DeleteItem(DesignItem item)
        {
            DeleteItems(new[] { item });
        }
	}
}
