/*
 * Base for actions that run over a set of design items, holding either those items or a design
 * context. Subclasses supply Execute. The DesignContext property resolves to the stored context
 * or, when only items were given, to the context of the first item. The static helpers ask the
 * active design context for the primary selection, the selected items, all items, or the selection
 * minus its primary item, looking it up again on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace SelectionActions
{
	/// <summary>
    /// 作用于一组受影响图形元素的操作基类
	/// </summary>
	abstract class AffectedItemsAction
	{
        //场景DesignContext
		private readonly DesignContext designContext;
        //所有受影响操作的
		private readonly ICollection<DesignItem> AffectedElements = new Collection<DesignItem>();
		
		/// <summary>
        /// 执行操作
		/// </summary>
		public abstract void Execute();
		
		protected AffectedItemsAction(ICollection<DesignItem> affectedElements)
		{
			if (affectedElements == null)
				throw new ArgumentNullException("affectedElements");
			
			// Keeps the caller's collection itself rather than a copy, so changes the caller makes
			// later are seen through AffectedItems.
			AffectedElements = affectedElements;
		}
		
		protected AffectedItemsAction(DesignItem affectedElement)
		{
			if (affectedElement == null)
				throw new ArgumentNullException("affectedElement");
			
			AffectedElements = new DesignItem[] { affectedElement };
		}
		
		/// <summary>
		/// Leaves AffectedElements as the empty collection from its initializer; if context is
		/// null, DesignContext then returns null as well.
		/// </summary>
		protected AffectedItemsAction(DesignContext context)
		{
			designContext = context;
		}
		
		/// <summary>
        /// 获取受影响的图形元素集合
		/// </summary>
		public ICollection<DesignItem> AffectedItems
		{
			get { return AffectedElements; }
		}
		
		protected virtual DesignContext DesignContext
		{
			get {
				if (designContext == null) {
					// With items only, for example two items from one context, the first item's
					// Context is used; an empty collection gives null.
					if (AffectedElements.Count > 0)
						return AffectedElements.First().Context;
					else
						return null;
				} else
					return designContext;
			}
		}
        
        /// <summary>
        /// 获取主要选中的DesignItem
        /// </summary>
        /// <returns></returns>
        protected static DesignItem GetPrimaryItem()
        {
            return ActiveDesignContextProvider.GetActiveDesignContext().Services.Selection.PrimarySelection;
        }
        
        /// <summary>
        /// 获取选中的元素集合
        /// </summary>
        /// <returns></returns>
        protected static ICollection<DesignItem> GetSelectedItems()
        {
            return ServiceContainerExtension.GetSelectionServiceProvider(ActiveDesignContextProvider.GetActiveDesignContext().Services).GetSelectedItems();
        }
        
        /// <summary>
        /// 获取工作台上所有子元素集合
        /// </summary>
        /// <returns></returns>
        protected static ICollection<DesignItem> GetAllItems()
        {
            return ServiceContainerExtension.GetSelectionServiceProvider(ActiveDesignContextProvider.GetActiveDesignContext().Services).GetAllItems();
        }
        
        /// <summary>
        /// 获取除主要选中元素以外的选中元素集合
        /// </summary>
        /// <returns></returns>
        protected static ICollection<DesignItem> GetOtherSelectedItems()
        {
        	var context = ActiveDesignContextProvider.GetActiveDesignContext();
            var selectedItem = context.Services.Selection.PrimarySelection;

            var items = ServiceContainerExtension.GetSelectionServiceProvider(context.Services).GetSelectedItems();
            // Removes the primary selection from the collection the provider returned; if the
            // primary selection is not in that collection, Remove changes nothing.
            items.Remove(selectedItem);
            return items;
        }
	}
	
}
